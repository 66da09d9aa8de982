/*
 * Recruit board: reuses the clan grid but lists only clans with a RECRUIT_LIST entry, joined to
 * their INFO data by clan ID, so InitDisplay requests both lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 英雄招募榜: 发布了招募的战队
/// </summary>
public class ClanSeekRecruit : ClanSeekList
{
	protected override IEnumerator InitDisplay()
	{
		yield return null;

		UpdateDisplay(null);
		ClanEventSender.Sender.SendClanListRequest();
		ClanEventSender.Sender.SendClanListRecruit();
	}

	protected override List<CMD_G_FightTeamInfo> ListClan()
	{
		List<CMD_G_FightTeamInfo> list = new List<CMD_G_FightTeamInfo>();
		Dictionary<long, ValueType> dictInfo = ClanData.GlobalData.GetDict(ClanData.Key.INFO);
		foreach (CMD_G_FightTeamRecruit recruit in ClanData.GlobalData.GetDict(ClanData.Key.RECRUIT_LIST).Values)
		{
			ValueType value;
			if (dictInfo.TryGetValue(recruit.dwFTID, out value))
			{
				// Unboxing gives a copy, so a nonzero recruit icon changes only the listed entry
				// and not the stored INFO; recruits without INFO data are skipped.
				CMD_G_FightTeamInfo info = (CMD_G_FightTeamInfo)value;
				if (recruit.iIcon != 0)
					info.iIcon = recruit.iIcon;
				list.Add(info);
			}
		}
		return list;
	}
}
