using System;
using System.Collections.Generic;

using UnityEngine;

public class ClanWndSeek : ClanWndBase
{
	protected int nEntry;
	protected List<Unit> listEntry = new List<Unit>();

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
		// The tip on ClanFrame/Button2 shows how many entries global clan dictionary 5 holds.
		ButtonWnd cancelButtonWnd = cachedTransform.Find("ClanFrame/Button2").GetComponent<ButtonWnd>();
		Dictionary<long, ValueType> dictApply = ClanData.GlobalData.GetDict(5);
		int n = dictApply != null ? dictApply.Count : 0;
		// A single space blanks the tip when that dictionary is null or empty.
		cancelButtonWnd.Tip = (n == 0) ? " " : n.ToString();
	}
}
