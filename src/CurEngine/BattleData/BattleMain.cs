/*
 * Plays back a fight that was already computed. Start resets the shared HP totals, falls back to a
 * local script when BattleMultiplayer has no data, and starts async loading of up to five units
 * per side. Update waits until InitState reports every load finished, then plays one recorded
 * action per ACTION_TIME, applying HP and MP changes to targets by position, and shows a result
 * window when the actions run out. UserEndBattle applies all remaining actions without effects and
 * ends at once. Static fields carry the battle type, the winner and the boss result into the
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 战斗场景: 按战报 (BattleMultiplayer) 逐步播放双方单位的行动, 播完显示结果
/// 战斗由服务器算好, 这里只播放
/// </summary>
public class BattleMain : MonoBehaviour
{
	public enum BattleType
	{
		Duplicate,		//副本
		Replay,			//本地战斗脚本
		PVP,			//竞技场
		Watch,			//观看竞技场战斗
		Event,			//活动
		TeamPVE,		//组队副本
		TeamBossPVE,	//战队BOSS
		WorldBossPVE,	//世界BOSS
	}

	public enum ActionState
	{
		Init,			//载入单位
		Action,			//播放行动
		BattleEnd,		//结束
	}

	public delegate void DelegateFinish();

	private const float ACTION_TIME = 1.0f;
	private const string PATH_UNIT = "DynamicPrefabs/BattleUnit/BattleUnit";
	private const string PATH_RESULT = "DynamicPrefabs/Battle/BattleResult";
	private const string PATH_BOSS_RESULT = "DynamicPrefabs/WorldBoss/WndBossBattleResult";

	public static BattleType m_BattleType = BattleType.Duplicate;
	public static bool m_bMultiplayerBattle = false;
	public static int m_TotalHp = 0;			//右方总血量 (世界BOSS)
	public static int m_CurHp = 0;				//右方当前血量
	public static int m_iFinalWinner = 0;		//胜方 (WINNER_*)

	public const int WINNER_NONE = 0;			//平局
	public const int WINNER_RIGHT = 1;			//右方 (敌方)
	public const int WINNER_LEFT = 2;			//左方 (我方)

	private static ActionState m_ActionState = ActionState.Init;
	private static CMD_G_WorldBossBattleReward m_BossResult;
	private static List<GameObject> m_EffectList = new List<GameObject>();

	public GameObject m_goUnits;
	public GameObject m_goSkillSet;

	/// <summary>
	/// Indexed by position minus one: left positions 1-5 fill 0-4 and right positions 6-10 fill
	/// 5-9.
	/// </summary>
	private BattleUnit[] m_Units = new BattleUnit[10];
	private BattleSkill m_Skill = null;
	/// <summary>
	/// Position of the player's own unit; it stays 0 until a unit matches.
	/// </summary>
	private int m_iPlayerPos = 0;
	private int m_iAction = 0;
	private float m_fWait = 0;
	private InitState m_InitState = new InitState();

	public static ActionState GetActionState
	{
		get { return m_ActionState; }
	}

	public static void SetResultData(CMD_G_WorldBossBattleReward info)
	{
		m_BossResult = info;
	}

	void Start()
	{
		m_ActionState = ActionState.Init;
		// Static state from the previous battle is reset here, because statics outlive the scene.
		m_EffectList.Clear();
		BattleUnit.m_iLeftTotalHpMax = BattleUnit.m_iLeftTotalHpCurrent = 0;
		BattleUnit.m_iRightTotalHpMax = BattleUnit.m_iRightTotalHpCurrent = 0;
		BattleUnit.m_fLeftTotalHpRate = BattleUnit.m_fRightTotalHpRate = 1.0f;

		if (!BattleMultiplayer.HasData)
		{
			//没有战报时播放本地战斗脚本
			BattleScript script = gameObject.AddComponent<BattleScript>();
			script.LoadScript();
			BattleMultiplayer.SetFightData(script.m_LeftUnits, script.m_RightUnits, script.m_FightSave);
			m_BattleType = BattleType.Replay;
		}

		m_Skill = m_goSkillSet.GetComponentInChildren<BattleSkill>(true);
		if (m_Skill == null)
		{
			GameObject go = NGUITools.AddChild(m_goSkillSet);
			go.name = "Skill";
			go.AddComponent<UISprite>();
			m_Skill = go.AddComponent<BattleSkill>();
		}
		m_goSkillSet.SetActive(false);

		int occupation = TownMain.GetMasterInfo().iOccupation;
		CreateUnits(BattleMultiplayer.m_LeftUnits, 1, BattleInitState.LeftData, occupation);
		// An occupation of -1 means no right-side unit is marked as the player.
		CreateUnits(BattleMultiplayer.m_RightUnits, 6, BattleInitState.RightData, -1);
	}

	void Update()
	{
		switch (m_ActionState)
		{
			case ActionState.Init:
				// Units load asynchronously; actions start only when every added init has
				// finished.
				if (m_InitState.IsInitFinish())
				{
					LoadingBattle.Hide();
					m_fWait = BattleDefines.BATTLE_START_WAIT_TIME;
					m_ActionState = ActionState.Action;
				}
				break;
			case ActionState.Action:
				m_fWait -= Time.deltaTime;
				// The first action waits BATTLE_START_WAIT_TIME and each later action waits
				// ACTION_TIME.
				if (m_fWait > 0)
					break;
				if (m_iAction >= BattleMultiplayer.m_FightData.Length)
				{
					BattleEnd();
					break;
				}
				PlayAction(m_iAction++, true);
				m_fWait = ACTION_TIME;
				break;
			default:
				break;
		}
	}

	//创建一方的单位: 左方位置 1-5, 右方 6-10
	void CreateUnits(CMD_G_MonsterInfo units, int firstPos, BattleInitState state, int occupation)
	{
		if (units.iMonsterID == null)
			return;
		// At most five units per side. An ID of 0 is an empty slot, which still keeps its
		// position.
		for (int i = 0; i < units.iMonsterID.Length && i < 5; i++)
		{
			int id = units.iMonsterID[i];
			if (id == 0)
				continue;
			// Local copies so that each load callback uses this iteration's values.
			int slot = i;
			int pos = firstPos + i;
			int hp = units.iMaxHP[i];
			int mp = units.iMaxMP[i];
			// Only the first unit whose ID equals the occupation becomes the player.
			bool bPlayer = m_iPlayerPos == 0 && id == occupation;
			if (bPlayer)
				m_iPlayerPos = pos;

			m_InitState.AddInit(state, "Unit");
			AssetBundleLoader.AddChild(m_goUnits, PATH_UNIT, null, delegate(GameObject go)
			{
				go.name = "Unit" + pos;
				// Column comes from slot/3 and row from slot%3, with the left side mirrored to
				// negative x. For example, right slot 4 gives x = 150 + 120 = 270 and y = 120 -
				// 120 = 0.
				go.transform.localPosition = new Vector3((pos <= 5 ? -1 : 1) * (150 + (slot / 3) * 120), 120 - (slot % 3) * 120, 0);
				BattleUnit unit = go.GetComponent<BattleUnit>();
				unit.m_iPosition = pos;
				m_Units[pos - 1] = unit;
				unit.LoadAtlas(AtlasPath(id), bPlayer, UnitName(id), bPlayer ? id : 0, delegate()
				{
					unit.SetMaxHpMp(hp, mp, 0);
					m_InitState.SetFinishNum(state, "Unit");
				});
			});
		}
	}

	static string AtlasPath(int id)
	{
		if (id <= (int)LevelManager.LevelUnitType.PLAYER)
			return "DynamicPrefabs/BattleUnit/Masters/" + id + "/ma" + id;
		return "DynamicPrefabs/BattleUnit/Armys/" + id + "/ar" + id;
	}

	static string UnitName(int id)
	{
		G_Army army = new G_Army();
		if (ScriptInfo.GetArmyBase(id, ref army))
			return ChatInput.BytesToString(army.cArmyName);
		return string.Empty;
	}

	BattleUnit GetUnit(int pos)
	{
		// Positions outside 1-10 give null, so such attackers or targets are skipped.
		if (pos < 1 || pos > 10)
			return null;
		return m_Units[pos - 1];
	}

	//播放第 index 步行动, bShow 为 false 时只结算不播特效
	void PlayAction(int index, bool bShow)
	{
		CMD_G_FightingSave save = BattleMultiplayer.m_FightData[index];
		BattleUnit attacker = GetUnit(save.cbAttackUser);
		if (bShow && attacker != null && attacker.IsActive())
		{
			attacker.ShowSkillName(save.cbAction);
			G_SkillMain skill = new G_SkillMain();
			// The cast effect plays only for the player's own skill when that skill costs MP.
			if (save.cbAttackUser == m_iPlayerPos && ScriptInfo.GetSkillMain(save.cbAction, ref skill) > 0 && skill.iMpCost > 0)
			{
				m_Skill.CastOnce();
			}
		}
		for (int j = 0; save.cbTarget != null && j < save.cbTarget.Length; j++)
		{
			BattleUnit target = GetUnit(save.cbTarget[j]);
			if (target == null)
				continue;
			// HP and MP change even when nothing is shown, so skipping still ends with the same
			// totals. iReduceHP and iReduceMP are read at the same index as cbTarget.
			target.ChangeHp(-save.iReduceHP[j]);
			target.ChangeMp(-save.iReduceMP[j]);
		}
		if (!bShow)
			return;
		// State refresh happens only for shown steps.
		foreach (BattleUnit unit in m_Units)
		{
			if (unit != null && unit.IsActive())
				unit.RefreshAffectedStates(index, true);
		}
	}

	void BattleEnd()
	{
		m_ActionState = ActionState.BattleEnd;
		// Only effects added with addToList are destroyed here.
		foreach (GameObject go in m_EffectList)
		{
			if (go != null)
				Destroy(go);
		}
		m_EffectList.Clear();

		GameObject parent = GameObject.Find("AnchorCenter/PanelUI");
		// Falls back to this object when the UI panel is not found.
		if (parent == null)
			parent = gameObject;
		if (m_BattleType == BattleType.WorldBossPVE)
		{
			AssetBundleLoader.AddChild(parent, PATH_BOSS_RESULT, null, delegate(GameObject go)
			{
				go.GetComponent<WndBossBattleResult>().InterfaceInit(m_BossResult);
			});
		}
		else
		{
			AssetBundleLoader.AddChild(parent, PATH_RESULT, null, delegate(GameObject go)
			{
				go.transform.localPosition = new Vector3(0, 0, -30);
				Transform result = go.transform.FindChild("Result");
				if (result != null)
					result.GetComponent<UILabel>().text = ResultText();
				//组队副本的奖励
				if (BattleMultiplayer.m_TeamReward != null)
					go.transform.FindChild("Reward").GetComponent<UILabel>().text = DuplicateMessage.RewardText(Converter.Bytes2Struct<CMD_G_RaidsReward>(BattleMultiplayer.m_TeamReward));
			});
		}
		//关卡战斗 (不是重放) 结束的剧情
		if (m_BattleType == BattleType.Duplicate && !BtBackToTown.m_bReplay)
			GuideStory.FinishBattle(WndEnemyInfo.mFight.iWorldID, WndEnemyInfo.mFight.iSceneID,
				(int)(m_iFinalWinner == WINNER_LEFT ? BattleState.eVictory : m_iFinalWinner == WINNER_RIGHT ? BattleState.eFailed : BattleState.eTerm));
	}

	static string ResultText()
	{
		switch (m_iFinalWinner)
		{
			case WINNER_LEFT:
				return "战斗胜利";
			case WINNER_RIGHT:
				return "战斗失败";
			default:
				return "战斗平局";
		}
	}

	//跳过: 结算剩下的行动, 直接显示结果
	public void UserEndBattle()
	{
		// Prevents a second result window.
		if (m_ActionState == ActionState.BattleEnd)
			return;
		// In Init no action has run, so the result is shown without applying any actions, even
		// while units may still be loading.
		if (m_ActionState == ActionState.Action)
		{
			while (m_iAction < BattleMultiplayer.m_FightData.Length)
			{
				PlayAction(m_iAction++, false);
			}
		}
		BattleEnd();
	}

	//在 parent 下加一个技能特效 (图集 DynamicPrefabs/SkillEffects/sk_ID)
	public static void AddSkillEffect(GameObject parent, int effectID, string name, Vector3 pos, InitState initState,
		BattleInitState finishNoticeType, bool addToList, string recordPath, AssetBundleLoader.DelegateAtlas funcAtlas)
	{
		GameObject go = NGUITools.AddChild(parent);
		go.name = name;
		go.transform.localPosition = pos;
		UISprite sprite = go.AddComponent<UISprite>();
		// Registered before loading, so the init counter waits for this atlas until the callback
		// marks it finished.
		if (initState != null)
			initState.AddInit(finishNoticeType, name);
		if (addToList)
			m_EffectList.Add(go);

		// When the atlas arrives it is assigned and resized, the init is marked finished, and then
		// the caller's callback runs.
		AssetBundleLoader.LoadAtlas("DynamicPrefabs/SkillEffects/sk_" + effectID, sprite, delegate(UIAtlas atlas, UISprite sp)
		{
			sp.atlas = atlas;
			sp.MakePixelPerfect();
			if (initState != null)
				initState.SetFinishNum(finishNoticeType, name);
			if (funcAtlas != null)
				funcAtlas(atlas, sp);
		});
	}
}
