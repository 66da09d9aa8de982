/*
 * Clan window base bound to the player's own clan data, from which IsClanLeader checks the current
 * player's game ID.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class ClanWndView : ClanWndBase
{
	ClanData mClan = null;
	public ClanData CurrentClan
	{
		// The clan is cached on first non-null access and looked up again on each access until
		// then.
		get { if (mClan == null) { mClan = ClanData.MyData; } return mClan; }
	}
	
	public bool IsClanLeader
	{
		get { return CurrentClan.IsClanLeader(PlayerInfo.m_dwGameID); }
	}
	
	#region MonoBehaviour methods

	void Start()
	{
	}

	void Update()
	{
	}

	#endregion

	protected void CalcStatus()
	{
		// The tip on ClanViewFrame/Button3 shows the entry count of this clan's dictionary 9, and
		// is blank when that dictionary is null or empty.
		ButtonWnd cancelButtonWnd = cachedTransform.Find("ClanViewFrame/Button3").GetComponent<ButtonWnd>();
		Dictionary<long, ValueType> dictApply = CurrentClan.GetDict(9);
		int n = dictApply != null ? dictApply.Count : 0;
		cancelButtonWnd.Tip = (n == 0) ? " " : n.ToString();
	}
}
