using UnityEngine;

/// <summary>
/// 世界BOSS战斗界面: BOSS血条, 伤害飘字, 排行, 复活与激励, 挑战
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

	WorldBossData Data
	{
		get { return PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData; }
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btBattle, gameObject, "ButtonBattle", UIButtonMessage.Trigger.OnClick, true);
		Data.bReOpenBattleInterface = true;
		InterfaceInit();
	}

	void Update()
	{
		WorldBossData data = Data;
		if (data == null)
			return;
		labelTime.text = "剩余时间：" + WndWorldBossInfo.TimeText(data.sustainedTime.GetRemaingTime());
		float fRevive = data.reviveTime.GetRemaingTime();
		labelRevive.text = fRevive > 0 ? "复活倒计时：" + WndWorldBossInfo.TimeText(fRevive) : "可以挑战";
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
		labelEncourage.text = "激励" + Data.iEncourageCount + "次：攻击+" + effect.iAttack + "%";
	}

	//obj: 这次BOSS掉的血
	public override void UpdateDisplay(object obj)
	{
		WorldBossData data = Data;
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
		WorldBossMessage.SendJoinBossBattle();
	}

	public override void OnButtonExit(GameObject go)
	{
		Data.bReOpenBattleInterface = false;
		WorldBossMessage.SendExitActivity();
		base.OnButtonExit(go);
	}
}
