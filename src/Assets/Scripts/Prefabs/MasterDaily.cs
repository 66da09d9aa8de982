/*
 * Daily sign-in window. InitDisplay waits one frame and builds the five entries once, 120 units
 * apart. UpdateDisplay then sets each entry's state from the stored daily login record.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 签到窗口: 每天一个签到条目, 今天的可领取
/// </summary>
public class MasterDaily : MasterWnd
{
	const int SIGN_DAYS = 5;
	const float ENTRY_WIDTH = 120f;

	public GameObject goEntries;

	List<SignInEntry> listEntry = new List<SignInEntry>();

	void Start()
	{
		CheckDailyFunc();
	}

	protected override IEnumerator InitDisplay()
	{
		yield return 1;

		if (listEntry.Count == 0)
		{
			for (int i = 0; i < SIGN_DAYS; i++)
			{
				GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/SignInEntry", goEntries);
				go.transform.localPosition = new Vector3(i * ENTRY_WIDTH, 0, 0);
				SignInEntry entry = go.GetComponent<SignInEntry>();
				entry.Day = i + 1;
				listEntry.Add(entry);
			}
		}
		UpdateDisplay(null);
	}

	public override void OnButtonExit(GameObject go)
	{
		// Only a real button object (a non-null go) advances the popup queue.
		if (go)
			PopupWnd.Dequeue();

		base.OnButtonExit(go);
	}

	//签到之后 (obj 为已签的天数) 或打开时
	public override void UpdateDisplay(object obj)
	{
		CMD_G_DailyLogin stDailyLogin = PlayerData.MyData.GetData<CMD_G_DailyLogin>((long)MConst.PtrID.DailyStat);

		foreach (SignInEntry entry in listEntry)
		{
			// For example, on current day 3, days 1 and 2 are expired, days 4 and 5 are invalid,
			// and day 3 is valid until the reward flag is set.
			if (entry.Day < stDailyLogin.iCurrent)
				entry.Stat = SignInEntry.STAT.Expired;
			else if (entry.Day > stDailyLogin.iCurrent)
				entry.Stat = SignInEntry.STAT.Invalid;
			else
				entry.Stat = stDailyLogin.bReward == 0 ? SignInEntry.STAT.Valid : SignInEntry.STAT.Received;
		}
	}
}
