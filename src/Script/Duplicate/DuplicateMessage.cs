/*
 * Receives the duplicate and fighting network messages and moves the player between the duplicate
 * screens and the battle scene. Start registers six sub IDs and OnDestroy unregisters them.
 * HandleNetMsg dispatches each message: scene info goes into DuplicateData and flags the map views
 * for refresh, a battle report goes to BattleMultiplayer, the fighting reward starts the battle
 * story, and either error resets the status to town and shows a toast. Raid rewards are stored per
 * run and drive the next raid step. LoadBattle is the shared entry into the battle scene.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 副本消息: 关卡通关信息, 进入关卡的战报与错误, 扫荡奖励; 副本与战斗场景之间的切换
/// </summary>
public class DuplicateMessage : GameMsgHandler
{
	private const string PATH_LOADING_BATTLE = "DynamicPrefabs/Battle/LoadingBattle";

	//战斗后回到副本界面
	public static bool m_ReOpen = false;

	/// <summary>
	/// Looked up by iErrorCode from both the scene error and the fighting error, since both are
	/// decoded as CMD_G_FightingError.
	/// </summary>
	static readonly Dictionary<int, string> dictError = new Dictionary<int, string>()
	{
		{ 1, "关卡尚未开启" },
		{ 2, "体力不足" },
		{ 3, "食物不足" },
		{ 4, "背包已满" },
	};

	void Start()
	{
		RegisterNetEvent(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_SCENE_INFO);
		RegisterNetEvent(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_SCENE_ERROR);
		RegisterNetEvent(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_REQUEST_REWARD);
		RegisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_MASTER);
		RegisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_REWARD);
		RegisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_ERROR);
	}

	void OnDestroy()
	{
		UnregisterNetEventSelf();
	}

	public override void HandleNetMsg(CMD_Net_Mes nm)
	{
		// Only the sub ID is switched on, so each registered sub ID must be distinct across both
		// main events.
		switch ((CMD_GAME)nm.dwSubID)
		{
			case CMD_GAME.SUB_G_SCENE_INFO:
				//开启的关卡 (得星为 0 的未通关)
				foreach (SceneInfo scene in Converter.Bytes2Structs<SceneInfo>(nm.byteData))
				{
					DuplicateData.SetSceneInfo(scene);
				}
				// The world map is always flagged for refresh, but the scenario flag is set only
				// while that window exists.
				DuplicateWorldMap.isUpdate = true;
				if (WndBase.GetInstance<DuplicateScenario>() != null)
				{
					DuplicateScenario.isUpdate = 1;
				}
				break;
			case CMD_GAME.SUB_G_FIGHTING_MASTER:
				//战报: 双方单位和每一步行动
				BattleMultiplayer.SetDuplicatePVE(nm);
				break;
			case CMD_GAME.SUB_G_FIGHTING_REWARD:
				//关卡的战斗开始剧情, 没有就直接载入战斗
				GuideStory.StartBattle(WndEnemyInfo.mFight.iWorldID, WndEnemyInfo.mFight.iSceneID);
				break;
			case CMD_GAME.SUB_G_SCENE_ERROR:
			case CMD_GAME.SUB_G_FIGHTING_ERROR:
				// Resetting to town before the toast means a rejected entry does not leave the
				// status as set by LoadBattle.
				MasterData.Status = MasterData.MasterStatus.STAT_TOWN;
				Toast.Error(dictError, Converter.Bytes2Struct<CMD_G_FightingError>(nm.byteData).iErrorCode);
				break;
			case CMD_GAME.SUB_G_REQUEST_REWARD:
				RaidsReward(Converter.Bytes2Struct<CMD_G_RaidsReward>(nm.byteData));
				break;
		}
	}

	//一次扫荡的奖励: 记下, 还有次数就开始下一次
	static void RaidsReward(CMD_G_RaidsReward reward)
	{
		DuplicateTrusteeship raid = DuplicateData.mTrusteeship;
		// The reward is stored under the current run index before any advance, so a repeated reply
		// for the same index overwrites the earlier one.
		raid.mRaidsRewardMap[raid.mCurrentNum] = reward;
		if (raid.mState == TrusteeshipState.WAIT)
		{
			// With mTotalNum 3, a reward at index 1 starts run 2, and a reward at index 2 stops
			// the raid because 3 is not below 3. Outside WAIT the reward is only recorded.
			if (raid.mCurrentNum + 1 < raid.mTotalNum)
				raid.Next(DuplicateData.mTrusteeDelayTime, raid.mCurrentNum + 1);
			else
				raid.RaidStop();
		}
		// The trusteeship window is refreshed in every state, including after a stop.
		MasterWnd.UpdateDisplay<WndTrusteeship>();
	}

	//一次战斗的奖励 (扫荡, 组队副本): 经验, 金币, 掉落
	public static string RewardText(CMD_G_RaidsReward reward)
	{
		string text = "经验+" + reward.iExp + " 金币+" + reward.iGold;
		// The item part is appended only for a positive ID, so exp 10 and gold 50 with no item
		// give "经验+10 金币+50".
		if (reward.iItemID > 0)
			text += " " + Item.ColorName(reward.iItemID) + "x" + reward.iItemNum;
		return text;
	}

	//播放进入战斗的过场并加载战斗场景
	public static void LoadBattle()
	{
		MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
		GameObject prefab = AssetBundleLoader.GetPrefab(PATH_LOADING_BATTLE);
		if (prefab != null)
		{
			GameObject go = (GameObject)Object.Instantiate(prefab);
			// The transition overlay survives the level load, so it stays visible while the battle
			// scene loads.
			Object.DontDestroyOnLoad(go);
		}
		Loading.LoadLevel("Battle");
	}
}
