using UnityEngine;

/// <summary>
/// 世界BOSS信息窗口: 活动状态, 时间, 伤害排行, 进入战斗
/// </summary>
public class WndWorldBossInfo : MasterWnd
{
	public UILabel labelState;
	public UILabel labelTime;
	public BossRankingInfo rankingInfo;
	public GameObject btEnter;

	WorldBossData Data
	{
		get { return PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData; }
	}

	void Start()
	{
		WorldBossMessage.WorldBossDataInit();
		GlobalMethod.RegistObjectMessage(btEnter, gameObject, "ButtonEnter", UIButtonMessage.Trigger.OnClick, true);
		if (!Data.bBosInfoInit)
		{
			WorldBossMessage.SendBossInfoUpdate();
		}
		UpdateDisplay(null);
		if (Data.bReOpenBattleInterface && Data.isActivityOpen && !Data.IsBossDead())
		{
			ButtonEnter();
		}
	}

	void Update()
	{
		WorldBossData data = Data;
		if (data == null)
			return;
		if (data.isActivityOpen)
			labelTime.text = "剩余时间：" + TimeText(data.sustainedTime.GetRemaingTime());
		else if (data.bActivityExit)
			labelTime.text = "距离开启：" + TimeText(data.startTime.GetRemaingTime());
		else
			labelTime.text = string.Empty;
	}

	public static string TimeText(float fSeconds)
	{
		int iSeconds = (int)fSeconds;
		return (iSeconds / 60).ToString("00") + ":" + (iSeconds % 60).ToString("00");
	}

	public override void UpdateDisplay(object obj)
	{
		WorldBossData data = Data;
		if (data == null)
			return;

		switch (data.activityStae)
		{
			case WorldBossActivityState.Open:
				labelState.text = data.IsBossDead() ? "BOSS已经被击杀" : "众神之战进行中";
				break;
			case WorldBossActivityState.Waiting:
				labelState.text = data.bActivityExit ? "众神之战即将开启" : "暂无活动";
				break;
			default:
				labelState.text = "众神之战已结束";
				break;
		}

		CMD_G_WorldBossInfo info;
		if (PlayerData.MyData != null && PlayerData.MyData.tryGetData<CMD_G_WorldBossInfo>(CityGlobalData.E_WorldBoss, data.iActivityID, out info))
		{
			rankingInfo.init(info.userInfo);
		}
		else
		{
			rankingInfo.init(null);
		}
	}

	void ButtonEnter()
	{
		WorldBossData data = Data;
		if (!data.isActivityOpen)
		{
			Toast.Show("活动未开启");
			return;
		}
		if (data.IsBossDead())
		{
			Toast.Show("BOSS已经被击杀");
			return;
		}
		WndBase.Create("WorldBoss/WndWorldBossBattle");
	}
}
