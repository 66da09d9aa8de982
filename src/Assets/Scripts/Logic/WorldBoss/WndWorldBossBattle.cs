/*
 * World boss battle window that reads the shared WorldBossData each frame for the activity and
 * revive countdowns, and sends challenge, revive and encouragement requests. Opening it sets the
 * reopen flag and asks to join. Leaving clears that flag and exits the activity, so
 * WndWorldBossInfo reopens this window only while the player has not left on purpose.
 * UpdateDisplay is the hook for boss HP changes and takes the damage dealt as its argument.
 */
using UnityEngine;

/// <summary>
/// 世界BOSS战斗界面: 打开时加入活动; BOSS血条, 伤害飘字, 排行, 挑战, 复活与激励
/// </summary>
public class WndWorldBossBattle : WndBase
{
	public BossHPBar hpBar;
	public HurtControl hurtControl;
	public BossRankingInfo rankingInfo;
	public UILabel labelTime;
	public UILabel labelRevive;
	public UILabel labelEncourage;
	public GameObject btBattle;
	public GameObject btRevive;
	public GameObject btEncourage;

	WorldBossData Data
	{
		get { return PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData; }
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btBattle, gameObject, "ButtonBattle", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btRevive, gameObject, "ButtonRevive", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btEncourage, gameObject, "ButtonEncourage", UIButtonMessage.Trigger.OnClick, true);
		// Set first, so that coming back after a battle brings this window back through
		// WndWorldBossInfo.
		Data.bReOpenBattleInterface = true;
		InterfaceInit();
		WorldBossMessage.SendJoinBossBattle();
	}

	void Update()
	{
		WorldBossData data = Data;
		if (data == null)
			return;
		labelTime.text = "剩余时间：" + WndWorldBossInfo.TimeText(data.sustainedTime.GetRemaingTime());
		float fRevive = data.reviveTime.GetRemaingTime();
		labelRevive.text = fRevive > 0 ? "复活倒计时：" + WndWorldBossInfo.TimeText(fRevive) : "可以挑战";
		// The instant revive button shows only while the revive countdown is running.
		btRevive.SetActive(fRevive > 0);
	}

	//加入活动成功后刷新界面
	public void InterfaceInit()
	{
		CourageValue();
		UpdateDisplay(0);
	}

	//激励加成
	public void CourageValue()
	{
		G_BossActEffect effect = new G_BossActEffect();
		WorldBossStruct.GetBossActEffect(Data.iEncourageCount, ref effect);
		// The attack bonus comes from the effect row for the current encourage count.
		labelEncourage.text = "激励" + Data.iEncourageCount + "次：攻击+" + effect.iAttack + "%";
	}

	//obj: 这次BOSS掉的血
	public override void UpdateDisplay(object obj)
	{
		WorldBossData data = Data;
		// A non-int argument counts as 0, and 0 shows no damage number.
		int hurt = obj is int ? (int)obj : 0;
		if (data.bossHPmax > 0)
		{
			hpBar.UpdateHP(data.curBossInfo.iHP);
		}
		if (hurt > 0)
		{
			hurtControl.RandHurtValue(hurt);
		}
		rankingInfo.init(data.curBossInfo.userInfo, false);
	}

	void ButtonBattle()
	{
		WorldBossData data = Data;
		// A dead boss and a running revive countdown are checked locally first, so no request is
		// sent in those cases.
		if (data.IsBossDead())
		{
			Toast.Show("BOSS已经被击杀");
			return;
		}
		if (data.reviveTime.GetRemaingTime() > 0)
		{
			Toast.Show("未复活");
			return;
		}
		BattleMain.m_BattleType = BattleMain.BattleType.WorldBossPVE;
		Send(CMD_GAME.SUB_G_WORLD_BOSS_BATTLE, 0);
	}

	//花钻石立即复活
	void ButtonRevive()
	{
		Send(CMD_GAME.SUB_G_WORLD_BOSS_REVIVE, 1);
	}

	void ButtonEncourage()
	{
		if (Data.encourageTime.GetRemaingTime() > 0)
		{
			Toast.Show("激励冷却中");
			return;
		}
		CMD_G_WorldBossEncourage send = new CMD_G_WorldBossEncourage();
		send.dwUserID = PlayerInfo.m_dwGameID;
		send.iEncourageType = 1;
		HandleGameNetMessage.SendNetData(Converter.Struct2Bytes(send), CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_ENCOURAGE);
	}

	//挑战 (iFlag 0) 或复活 (iFlag 1)
	static void Send(CMD_GAME sub, int iFlag)
	{
		CMD_G_WorldBossBattle send = new CMD_G_WorldBossBattle();
		send.dwUserID = PlayerInfo.m_dwGameID;
		send.iFlag = iFlag;
		HandleGameNetMessage.SendNetData(Converter.Struct2Bytes(send), CMD_GAME.MAIN_G_WORLD_BOSS, sub);
	}

	public override void OnButtonExit(GameObject go)
	{
		Data.bReOpenBattleInterface = false;
		WorldBossMessage.SendExitActivity();
		base.OnButtonExit(go);
	}
}
