/*
 * Runs a wheel of eight reward labels. OnButtonDraw checks the turntable data, sets m_bRunning and
 * sends the draw. TurntalbeRun then starts a timed spin ending on the server's reward, and
 * TurntableError releases the wheel. ms_instance lets those static calls reach the open panel.
 * While m_bRunning is set, Refresh does nothing, so labels cannot change mid-spin.
 */
using UnityEngine;

/// <summary>
/// 转盘抽奖: 8 个奖励围成一圈, 抽奖后指针转到服务器给的奖励上
/// </summary>
public class LotteryActivitiesPanel : MonoBehaviour
{
	const int MAX_REWARD_NUM = 8;
	const float RUN_TIME = 3.0f;			// 转动时间
	const int RUN_ROUND = 3;				// 转动圈数
	const float RADIUS = 150f;

	static LotteryActivitiesPanel ms_instance = null;

	public UILabel lbReward;				// 奖励 (模板, 围成一圈)
	public Transform trPointer;				// 指针
	public UILabel lbLeft;					// 剩余次数
	public UILabel lbCost;					// 本次花费
	public UIImageButton btnDraw;

	UILabel[] m_lbRewards = null;
	TurntableData m_data = null;
	bool m_bRunning = false;
	float m_fRunTime = 0;
	float m_fAngleTo = 0;

	void Awake()
	{
		ms_instance = this;
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnDraw.gameObject, gameObject, "OnButtonDraw", UIButtonMessage.Trigger.OnClick, true);
		Refresh();
	}

	void OnDestroy()
	{
		if (ms_instance == this)
		{
			ms_instance = null;
		}
	}

	void Update()
	{
		// After a draw is sent, m_fRunTime is 0, so the pointer waits here until the reply sets
		// the spin time.
		if (!m_bRunning || m_fRunTime <= 0)
		{
			return;
		}

		m_fRunTime -= Time.deltaTime;
		float t = 1 - Mathf.Clamp01(m_fRunTime / RUN_TIME);
		// Ease-out, t = 1 - (1 - t)²: halfway through the time, 75% of the angle is covered.
		t = 1 - (1 - t) * (1 - t);			// 减速
		trPointer.localEulerAngles = new Vector3(0, 0, m_fAngleTo * t);

		if (m_fRunTime <= 0)
		{
			// 转完: 回到城镇状态, 显示转动时排队的提示, 奖励和大家的中奖广播
			m_bRunning = false;
			MasterData.Status = MasterData.MasterStatus.STAT_TOWN;
			Toast.Show("恭喜获得 " + RewardName(m_data.GetReward()));
			ToastSingle.Dequeue();
			Refresh();
			MasterWnd.UpdateDisplay<TurntablePanel>(null);
		}
	}

	/// <summary>
	/// 服务器发来奖励: 开始转动
	/// </summary>
	public static void TurntalbeRun()
	{
		if (ms_instance == null || ms_instance.m_data == null)
		{
			return;
		}

		ms_instance.m_bRunning = true;
		ms_instance.m_fRunTime = RUN_TIME;
		// Three full turns backed off by one 45-degree slot per reward index, e.g. index 2 gives
		// -(1080 - 90) = -990, the same heading as 90 degrees.
		ms_instance.m_fAngleTo = -(360f * RUN_ROUND - ms_instance.m_data.GetRewardIndex() * 360f / MAX_REWARD_NUM);
	}

	/// <summary>
	/// 抽奖失败 (钻石, 金币或次数不足)
	/// </summary>
	public static void TurntableError()
	{
		if (ms_instance != null)
		{
			ms_instance.m_bRunning = false;
			ms_instance.Refresh();
		}
	}

	void OnButtonDraw()
	{
		if (m_bRunning)
		{
			return;
		}

		m_data = TurntableData.FindActiveTurnTable();
		if (m_data == null || !m_data.GetActiveStatus())
		{
			Toast.Show("转盘活动未开启！");
			return;
		}

		if (m_data.GetLeftTime() <= 0)
		{
			Toast.Show("您的次数已用完！");
			return;
		}

		m_bRunning = true;
		m_fRunTime = 0;
		ActivitiesNetMsg.SendTurntableDraw(m_data.GetTurntableType());
	}

	public void Refresh()
	{
		if (m_bRunning)
		{
			return;
		}

		if (m_lbRewards == null)
		{
			m_lbRewards = new UILabel[MAX_REWARD_NUM];
			for (int i = 0; i < MAX_REWARD_NUM; i++)
			{
				// Slots run counterclockwise from the top at -i·45°, so slot 2 sits at (-150, 0)
				// and slot 4 at (0, -150).
				float fAngle = -i * Mathf.PI * 2 / MAX_REWARD_NUM;
				m_lbRewards[i] = NGUITools.AddChild(gameObject, lbReward.gameObject).GetComponent<UILabel>();
				m_lbRewards[i].transform.localPosition = new Vector3(Mathf.Sin(fAngle) * RADIUS, Mathf.Cos(fAngle) * RADIUS, 0);
			}
			lbReward.gameObject.SetActive(false);
		}

		m_data = TurntableData.FindActiveTurnTable();
		if (m_data == null)
		{
			lbLeft.text = "转盘活动未开启";
			lbCost.text = string.Empty;
			return;
		}

		G_NomalValue[] rewards = m_data.GetRewards();
		for (int i = 0; i < MAX_REWARD_NUM; i++)
		{
			// Slots beyond the reward array, or every slot when there is none, are left blank.
			m_lbRewards[i].text = rewards != null && i < rewards.Length ? RewardName(rewards[i]) : string.Empty;
		}

		lbLeft.text = "剩余次数：" + m_data.GetLeftTime();

		string strCost = string.Empty;
		if (m_data.GetBase().iGold > 0)
		{
			strCost += "金币x" + m_data.GetGoldCost() + " ";
		}
		if (m_data.GetBase().iDiamod > 0)
		{
			strCost += "钻石x" + m_data.GetDiamondCost();
		}
		// Gold and diamond appear only when their base values are positive; with neither, the draw
		// reads as free.
		lbCost.text = strCost.Length > 0 ? "花费：" + strCost : "免费";
	}

	// 奖励的名字和数量
	public static string RewardName(G_NomalValue reward)
	{
		string strName;
		// Items use their coloured name; other types are looked up as resource types, with an
		// empty name if unknown.
		if (reward.iType == (int)GameUtils.E_IRType.ETITEM)
		{
			strName = Item.ColorName(reward.iID);
		}
		else if (!GWord.dictResType.TryGetValue(reward.iID, out strName))
		{
			strName = string.Empty;
		}
		return strName + "x" + reward.iCount;
	}
}
