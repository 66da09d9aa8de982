/*
 * Shows one clan event-log row. Init stores the clan and the row index, fills in the date and the
 * parsed description, and shows the fight button only when the event has a nonzero report id.
 * Clicking that button reads the row again from the clan data by its index and sends a request to
 * view that fight report.
 */
using System;
using UnityEngine;

/// <summary>
/// 战队事件条目; 战斗事件可查看战报
/// </summary>
public class EventLogEntry : Unit
{
	public static Vector2 Size = new Vector2(460, 60);

	public UILabel lbDate;
	public UILabel lbDesc;
	public GameObject btnFight;

	ClanData mClan;
	int mIndex;

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnFight, gameObject, "OnButtonFight", UIButtonMessage.Trigger.OnClick, true);
	}

	public CMD_G_FightTeamEventLog getData()
	{
		return mClan.GetData<CMD_G_FightTeamEventLog>(ClanData.Key.EVENT_LOG, mIndex);
	}

	public void Init(ClanData clan, int index, CMD_G_FightTeamEventLog data)
	{
		mClan = clan;
		mIndex = index;

		gameObject.SetActive(true);
		// lDate is in seconds since 1970-01-01. That DateTime has Unspecified kind, which
		// ToLocalTime treats as UTC, so the row shows local time.
		lbDate.text = "[692A00]" + new DateTime(1970, 1, 1).AddSeconds(data.lDate).ToLocalTime().ToString("MM-dd HH:mm") + "[-]";
		lbDesc.text = Parse(Converter.Bytes2String(data.cEventDesc));
		btnFight.SetActive(data.iReport != 0);
	}

	void OnButtonFight()
	{
		CMD_G_FightTeam_Fight cmd = new CMD_G_FightTeam_Fight();
		cmd.iReport = getData().iReport;
		ClanEventSender.Sender.SendLookClanFight(cmd);
	}

	/// 事件文本中的关键字 (玩家, 战队, {n} 等) 转为显示文本
	public static string Parse(string desc)
	{
		return ChatBroadcast.ParseTxt(desc);
	}
}
