/*
 * Shared state of the world boss activity, read by both boss windows: activity flags, boss HP,
 * join and encouragement state, rewards and four countdowns. Each countdown stores an end moment
 * on Unity's real-time clock, so time scale does not slow it. ActivityClose zeroes the personal
 * countdowns when the activity ends.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 世界BOSS活动数据 (存在 PlayerData.GlobalData[CityGlobalData.E_WorldBoss])
/// </summary>
public class WorldBossData
{
	/// <summary>
	/// 倒计时: 记下结束的时刻, 取剩余秒数
	/// </summary>
	public class CountDown
	{
		private float m_fEndTime = 0;

		public void SetRemaingTime(long lSeconds)
		{
			// Stores the end rather than the remaining seconds; for example, at 100 s since start
			// with 30 s left, the end is 130.
			m_fEndTime = Time.realtimeSinceStartup + lSeconds;
		}

		public float GetRemaingTime()
		{
			float fLeft = m_fEndTime - Time.realtimeSinceStartup;
			return fLeft > 0 ? fLeft : 0;
		}
	}

	public WorldBossActivityState activityStae = WorldBossActivityState.Waiting;
	public bool bActivityExit = false;				//有活动 (开启中或等待开启)
	public bool isActivityOpen = false;				//活动进行中
	public int iActivityID = 0;						//活动ID
	public int bossHPmax = 0;						//BOSS血量上限
	public int bossGrade = 0;						//BOSS等级
	public CMD_G_WorldBossCurrInfo curBossInfo = new CMD_G_WorldBossCurrInfo();

	public bool bBosInfoInit = false;				//已取到排行信息
	public bool bJoniInit = false;					//已加入活动
	public Dictionary<int, bool> joinStateMap = new Dictionary<int, bool>();	//参加过的活动
	public int iEncourageCount = 0;					//已激励次数
	public bool bReOpenBattleInterface = false;		//战斗回城后重开战斗界面

	public CountDown startTime = new CountDown();		//距活动开启
	public CountDown sustainedTime = new CountDown();	//活动剩余时间
	public CountDown reviveTime = new CountDown();		//复活冷却
	public CountDown encourageTime = new CountDown();	//激励冷却

	public CMD_G_WorldBossActiveReward reward = new CMD_G_WorldBossActiveReward();
	public bool bRewardGet = false;					//奖励已领取
	public bool bPopupRewardWnd = false;			//战斗结束后弹出奖励窗口

	public CMD_G_BuffData buffData = new CMD_G_BuffData();	//BOSS战后的全服BUFF
	public bool bBuffer = false;					//有全服BUFF待提示

	public bool IsBossDead()
	{
		// Zero HP counts as dead, as does negative HP.
		return curBossInfo.iHP <= 0;
	}

	//活动结束: 清掉本次活动里的个人状态
	public void ActivityClose()
	{
		bJoniInit = false;
		iEncourageCount = 0;
		sustainedTime.SetRemaingTime(0);
		reviveTime.SetRemaingTime(0);
		encourageTime.SetRemaingTime(0);
	}
}
