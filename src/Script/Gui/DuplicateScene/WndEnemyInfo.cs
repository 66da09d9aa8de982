/*
 * Shows the stage picked on the scenario map from the static world, scene and difficulty
 * selection, and lets the player enter it or open the raid window. One live instance is kept in
 * mInstance, so Show refreshes it in place instead of loading the prefab again. ButtonFight checks
 * stamina and food, stores the request in mFight and sends it.
 */
using UnityEngine;

/// <summary>
/// 选中关卡的信息: 名字, 消耗, 得星, 难度, 掉落, 进入战斗, 扫荡
/// </summary>
public class WndEnemyInfo : MonoBehaviour
{
	public UILabel labelName;
	public UILabel labelCost;
	public UILabel labelStar;
	public ChangeDifficulty changeDifficulty;
	public GameObject btFight;
	public GameObject btClose;
	public GameObject btRaid;
	public DropList dropList;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy only if it still points at this window.
	/// </summary>
	private static WndEnemyInfo mInstance = null;
	//进入的关卡 (战斗前后的剧情用)
	public static CMD_G_RequestReward mFight;

	/// <summary>
	/// Rebuilt on every read from the current static selection, so it follows difficulty changes.
	/// </summary>
	G_FightingScene scene
	{
		get
		{
			G_FightingScene pFightingScene = new G_FightingScene();
			ScriptInfo.GetFightingScene(DuplicateWorldMap.entryWorldSceneID + 1, DuplicateScenario.sceneSelectID + 1, DuplicateScenario.iDifficultyCur, ref pFightingScene);
			return pFightingScene;
		}
	}

	void Awake()
	{
		mInstance = this;
		// Done in Awake, so the link exists before any Start runs.
		changeDifficulty.enemyInfo = this;
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btFight, gameObject, "ButtonFight", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btClose, gameObject, "ButtonClose", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btRaid, gameObject, "ButtonRaid", UIButtonMessage.Trigger.OnClick, true);
		changeDifficulty.init();
		InfoInit();
	}

	void OnDestroy()
	{
		if (mInstance == this)
			mInstance = null;
	}

	public void InfoInit()
	{
		G_FightingScene pScene = scene;
		labelName.text = ChatInput.BytesToString(pScene.cSceneName);
		// Costs are stored negative and flipped for display, e.g. iPphysical -6 shows 6.
		labelCost.text = "体力：" + (-pScene.iPphysical) + "  食物：" + (-pScene.iFood);
		int star = DuplicateScenario.mSceneInfoEx[DuplicateScenario.sceneSelectID][DuplicateScenario.iDifficultyCur].sceneInfo.iSceneStar;
		labelStar.text = star + "/" + pScene.iMaxStar;
		//通关过的关卡可以扫荡
		btRaid.SetActive(star > 0);
		dropList.DropItemInit(pScene.iGoodsID);
	}

	public static void Show(GameObject parent)
	{
		if (mInstance != null)
		{
			mInstance.changeDifficulty.init();
			mInstance.InfoInit();
			return;
		}
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Duplicate/WndEnemyInfo", null, delegate(GameObject go)
		{
			go.transform.localPosition = new Vector3(0, 0, -10);
		});
	}

	//进入关卡 (请求与领奖请求同为 玩家/世界/子场景/难度)
	void ButtonFight()
	{
		G_FightingScene pScene = scene;
		CMD_G_MasterData master = TownMain.GetMasterInfo();
		// Same sign rule as the label: current value plus the negative cost must stay at zero or
		// above.
		if (master.iStamina + pScene.iPphysical < 0)
		{
			Toast.Show("体力不足");
			return;
		}
		if (master.iFood + pScene.iFood < 0)
		{
			Toast.Show("食物不足");
			return;
		}

		BattleMain.m_BattleType = BattleMain.BattleType.Duplicate;
		CMD_G_RequestReward request = new CMD_G_RequestReward();
		request.dwUserID = PlayerInfo.m_dwGameID;
		request.iWorldID = DuplicateWorldMap.entryWorldSceneID;
		request.iSceneID = DuplicateScenario.sceneSelectID;
		request.iDifficulty = DuplicateScenario.iDifficultyCur;
		mFight = request;
		byte[] data = Converter.Struct2Bytes<CMD_G_RequestReward>(request);
		HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_ENTER_SCENE);
	}

	void ButtonRaid()
	{
		MasterWnd.Create("Duplicate/WndTrusteeship", null, null);
	}

	void ButtonClose()
	{
		Destroy(gameObject);
	}
}
