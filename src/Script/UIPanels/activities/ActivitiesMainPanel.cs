/*
 * Lists every activity found under the type keys of ACTIVITY_ICON_NAME, one label each cloned from
 * a hidden template, and shows the one whose ID is in m_iCurID on the right. Clicking an entry
 * parses its ID back from the object name. Update refreshes the countdown and lines up reward
 * cells each frame. The get button opens the turntable panel for type 0x16 and otherwise sends the
 * claim request. AlignRewards is also called by the first-charge panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 活动主界面: 左边是所有活动, 右边是选中活动的说明, 状态, 进度, 剩余时间和奖励; 完成后点击领取
/// (转盘活动点击进入转盘); 礼包按钮进入补偿礼包与 CDKEY 兑换
/// </summary>
public class ActivitiesMainPanel : MasterWnd
{
	public GameObject goList;			// 活动列表
	public UILabel lbEntry;				// 列表项 (模板)
	public UISprite spIcon;
	public UILabel lbDesc;				// 活动说明
	public UILabel lbStatus;			// 状态
	public UILabel lbProgress;			// 进度
	public UILabel lbTime;				// 剩余时间
	public GameObject goReward;			// 奖励
	public UIImageButton btnGet;		// 领取
	public GameObject btnPresent;		// 补偿礼包 / CDKEY

	const int TURNTABLE_ACTIVITY = 0x16;	// 转盘活动

	/// <summary>
	/// Indexed by completion state clamped to 0..2: not done, claimable, claimed.
	/// </summary>
	static readonly string[] s_strComplete = { "[FF0000]未完成[-]", "[00FF00]可领取[-]", "[7F7F7F]已领取[-]" };

	/// <summary>
	/// m_listEntry keeps the cloned labels so a refresh can destroy them; m_listReward keeps the
	/// cells from SetReward for AlignRewards.
	/// </summary>
	List<GameObject> m_listEntry = new List<GameObject>();
	List<Transform> m_listReward = new List<Transform>();
	int m_iCurID = 0;

	public static void Create()
	{
		CreateNew("Activities/ActivitiesMainPanel");
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnGet.gameObject, gameObject, "OnButtonGet", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnPresent, gameObject, "OnButtonPresent", UIButtonMessage.Trigger.OnClick, true);
	}

	void Update()
	{
		ActivitiesData data = ActivitiesData.GetByID(m_iCurID);
		if (data != null)
		{
			lbTime.text = StatusTime(data);
		}

		AlignRewards(m_listReward);
	}

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		List<ActivitiesData> list = new List<ActivitiesData>();
		foreach (int iType in ActivitiesData.ACTIVITY_ICON_NAME.Keys)
		{
			// Each call appends matching activities to list, so the order follows the dictionary's
			// keys.
			ActivitiesData.GetDataByType(iType, list);
		}

		foreach (GameObject go in m_listEntry)
		{
			Destroy(go);
		}
		m_listEntry.Clear();
		lbEntry.gameObject.SetActive(false);

		for (int i = 0; i < list.Count; i++)
		{
			GameObject go = NGUITools.AddChild(goList, lbEntry.gameObject);
			go.SetActive(true);
			go.name = list[i].GetID().ToString();
			// Entries stack downward 60 units apart, e.g. i = 2 sits at y -120.
			go.transform.localPosition = new Vector3(0, -i * 60, 0);
			go.GetComponent<UILabel>().text = GetTitle(list[i]) + "\n" + s_strComplete[Mathf.Clamp(list[i].GetCompeleteState(), 0, 2)];
			NGUITools.AddWidgetCollider(go);
			UIEventListener.Get(go).onClick = OnEntry;
			m_listEntry.Add(go);
		}

		// A selection that no longer exists falls back to the first entry, or to 0 when the list
		// is empty.
		if (ActivitiesData.GetByID(m_iCurID) == null)
		{
			m_iCurID = list.Count > 0 ? list[0].GetID() : 0;
		}

		ShowDetail();
	}

	void ShowDetail()
	{
		GlobalMethod.DestroyChildren(goReward.transform);
		m_listReward.Clear();

		ActivitiesData data = ActivitiesData.GetByID(m_iCurID);
		btnGet.gameObject.SetActive(data != null);
		if (data == null)
		{
			lbDesc.text = "暂时没有活动";
			lbStatus.text = string.Empty;
			lbProgress.text = string.Empty;
			lbTime.text = string.Empty;
			return;
		}

		string strIcon;
		// A type with no icon leaves strIcon null.
		ActivitiesData.ACTIVITY_ICON_NAME.TryGetValue(data.GetActivityType(), out strIcon);
		spIcon.spriteName = strIcon;
		lbDesc.text = GetDesc(data);

		int iState = Mathf.Clamp(data.GetCompeleteState(), 0, 2);
		lbStatus.text = s_strComplete[iState];
		lbProgress.text = "进度：" + data.GetProgress() + "/" + data.GetData().iProperty1 + "  剩余次数：" + data.GetLeftTimes();
		lbTime.text = StatusTime(data);
		m_listReward = data.SetReward(goReward);

		if (iState == 1 && data.GetOpenStatus() == ActivityStatusControl.E_Status.eOpen)
		{
			GlobalMethod.SetImageButtonSkin(btnGet, "bt_lv", "bt_lv", "bt_cheng");
		}
		else
		{
			GlobalMethod.SetImageButtonSkin(btnGet, "bt_hui", "bt_hui", "bt_hui");
		}
	}

	void OnEntry(GameObject go)
	{
		// A name that fails to parse sets m_iCurID to 0.
		int.TryParse(go.name, out m_iCurID);
		ShowDetail();
	}

	void OnButtonGet()
	{
		ActivitiesData data = ActivitiesData.GetByID(m_iCurID);
		if (data != null && data.GetActivityType() == TURNTABLE_ACTIVITY)
		{
			MasterWnd.CreateNew("Activities/TurntablePanel");
			return;
		}
		ActivitiesNetMsg.SendActiveRequest(data);
	}

	void OnButtonPresent()
	{
		MasterWnd.CreateNew("Activities/CompensationPanel");
	}

	// 活动说明 (服务器按类型下发, 没有就显示编号)
	public static string GetDesc(ActivitiesData data)
	{
		ActiveDsc dsc;
		if (ActivitiesData.timeDesc.TryGetValue(data.GetActivityType(), out dsc))
		{
			return Converter.Bytes2String(dsc.cBuf);
		}
		return string.Empty;
	}

	static string GetTitle(ActivitiesData data)
	{
		string strDesc = GetDesc(data);
		// The title is the first line of the description. Because the test is n > 0, a text
		// starting with a newline is kept whole, and empty text falls back to 活动 plus the ID.
		int n = strDesc.IndexOf('\n');
		if (n > 0)
		{
			strDesc = strDesc.Substring(0, n);
		}
		return strDesc.Length > 0 ? strDesc : "活动" + data.GetID();
	}

	// 开始 / 结束倒计时
	public static string StatusTime(ActivitiesData data)
	{
		long iTime = data.GetStatusTime();
		// eWeit counts down to the start and eOpen to the end; a time of zero or less shows plain
		// text instead. Any other status reads as ended.
		switch (data.GetOpenStatus())
		{
		case ActivityStatusControl.E_Status.eWeit:
			return iTime > 0 ? "距离开始：" + TimeCountDown.FormatTime(iTime) : "未开始";
		case ActivityStatusControl.E_Status.eOpen:
			return iTime > 0 ? "剩余时间：" + TimeCountDown.FormatTime(iTime) : "进行中";
		default:
			return "已结束";
		}
	}

	// 奖励排成一行 (奖励格子是异步创建的, 每帧排一次)
	public static void AlignRewards(List<Transform> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null)
			{
				// Cells are spaced 80 units apart on x, keeping z. Null entries are skipped but
				// keep their slot, so cell 3 is always at x 240.
				list[i].localPosition = new Vector3(i * 80, 0, list[i].localPosition.z);
			}
		}
	}
}
