/*
 * World boss info window that shows the activity state, countdown, boss HP and damage ranking from
 * the shared WorldBossData. On start it initialises the data and asks the server for boss info if
 * none has arrived yet. It enters the battle window straight away when the reopen flag is set and
 * an open activity still has a live boss.
 */
using UnityEngine;

/// <summary>
/// 世界BOSS信息窗口: 活动状态, 时间, BOSS血量, 伤害排行, 进入战斗
/// </summary>
public class WndWorldBossInfo : MasterWnd
{
	public UILabel labelState;
	public UILabel labelTime;
	public BossHPBar hpBar;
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
		// The label shows the time left, the time until start, or nothing, depending on the
		// activity state.
		if (data.isActivityOpen)
			labelTime.text = "剩余时间：" + TimeText(data.sustainedTime.GetRemaingTime());
		else if (data.bActivityExit)
			labelTime.text = "距离开启：" + TimeText(data.startTime.GetRemaingTime());
		else
			labelTime.text = string.Empty;
		labelState.text = StateText(data);
	}

	//活动开启或关闭, BOSS被击杀都由服务器随时通知
	static string StateText(WorldBossData data)
	{
		switch (data.activityStae)
		{
			case WorldBossActivityState.Open:
				return data.IsBossDead() ? "BOSS已经被击杀" : "众神之战进行中";
			case WorldBossActivityState.Waiting:
				return data.bActivityExit ? "众神之战即将开启" : "暂无活动";
			default:
				return "众神之战已结束";
		}
	}

	public static string TimeText(float fSeconds)
	{
		int iSeconds = (int)fSeconds;
		// Formats whole minutes and seconds; for example, 125.7 becomes 125 and then "02:05", and
		// 6000 gives "100:00".
		return (iSeconds / 60).ToString("00") + ":" + (iSeconds % 60).ToString("00");
	}

	public override void UpdateDisplay(object obj)
	{
		WorldBossData data = Data;
		if (data == null)
			return;

		labelState.text = StateText(data);
		hpBar.gameObject.SetActive(data.bossHPmax > 0);
		if (data.bossHPmax > 0)
		{
			hpBar.UpdateHP(data.curBossInfo.iHP);
		}

		CMD_G_WorldBossInfo info;
		// The ranking comes from the stored info for this activity ID; without that info the
		// ranking is cleared with null.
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
