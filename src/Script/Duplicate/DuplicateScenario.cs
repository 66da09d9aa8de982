/*
 * Shows the sub-scenes of one world, the world whose index is in
 * DuplicateWorldMap.entryWorldSceneID. It loads a background atlas and an enemy-map prefab, then
 * builds one enemy point per sub-scene from the shared scene data, the difficulty table and the
 * per-world selection. Start draws the background for entryIDTemp, and the EntryScene callback
 * then copies that ID into entryWorldSceneID and raises isUpdate. The next Update redraws and runs
 * UpdateInit, which goes through EnemyInit's asynchronous load into EnemyPointInit and finally
 * sets bDisplayReady. Static fields (difficulty, m_SceneSelectID, isButtonPress,
 * mLastPassLevelNum) outlive the window and are reset only by the static Destroy.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 子场景页面控制
/// </summary>
public class DuplicateScenario : WndBase
{
    /// <summary>
    /// Callback type run after DrawBackground has the right atlas in place, either at once or after
    /// the asynchronous load.
    /// </summary>
    private delegate void DelegateDo();
    InitState mInitState = new InitState();
    /// <summary>
    /// World index whose background atlas is currently applied; the start value is negative, so the
    /// first DrawBackground call always loads an atlas.
    /// </summary>
    private int bgID = -33;
	//敌人地图
	public static GameObject EnemyMap = null;
	//保存关卡的难度等级数组[世界场景][子场景]
	public static int[][] difficulty = new int[][] {
		ArrayInit(0, 40),ArrayInit(0, 40),ArrayInit(0, 40),ArrayInit(0, 40),ArrayInit(0, 40),
		ArrayInit(0, 40),ArrayInit(0, 40),ArrayInit(0, 40),ArrayInit(0, 40),ArrayInit(0, 40),
	};
	/// <summary>
	/// Nonzero asks the open window to redraw and rebuild the enemy map on its next Update;
	/// SendMessageEntryScene sets it and Update clears it.
	/// </summary>
	public static byte isUpdate = 0;
    /// <summary>
    /// Selected sub-scene index for each of six worlds, read and written through sceneSelectID;
    /// GuideScene bounds-checks world IDs against this length.
    /// </summary>
    public static int[] m_SceneSelectID = new int[6];
    //世界匹配下标
    public static int m_EntryID = 0;
    //匹配显示下标
    private int m_VisibleSceneIDMax = 0;
    /// <summary>
    /// Gives the selection of the current world, so switching entryWorldSceneID switches which slot
    /// is read and written.
    /// </summary>
    public static int sceneSelectID
    {
        get { return m_SceneSelectID[DuplicateWorldMap.entryWorldSceneID]; }
        set { m_SceneSelectID[DuplicateWorldMap.entryWorldSceneID] = value; }
    }
    //最高通关点下标
    private int m_PassLevelNum = 0;
    /// <summary>
    /// World of the previous EnemyPointInit run, used with mLastPassLevelNum to detect that a new
    /// point was cleared in the same world.
    /// </summary>
    private int m_LastWorldID = 0;
    /// <summary>
    /// Passed-point count from the last build; static, so it survives the window being reopened
    /// until Destroy clears it.
    /// </summary>
    private static int mLastPassLevelNum = 0;
    /// <summary>
    /// Set when the enemy map prefab has loaded and its points are built; Update consumes it once.
    /// </summary>
    private bool bDisplayReady = false;
    public UILabel labelSceneName;
    public UILabel labelStar;
    public Reward reward;
    public GameObject buttonWorldMap;
    public UILabel mLabelPercent;
    public UISlicedSprite spBlack;
    public GameObject buttonChat;

    /// <summary>
    /// Points with an unfinished duplicate task, keyed as worldID * 1000 + sceneID and filled by
    /// GetTaskSceneID; entries are overwritten but not removed here.
    /// </summary>
    public Dictionary<int, TaskDuplicate> mTaskEnemy = new Dictionary<int, TaskDuplicate>();

    //默认场景位置
    public static Vector3 m_MapPos = new Vector3();
    //最大星星数量
    public static int starNumMax
    {
        get
        {
            // Sums the table's iMaxStar for difficulty rows 0 and 1 of every sub-scene; table
            // lookups use 1-based world and scene numbers.
            int max = 0;
            for (int i = 0; i < DuplicateData.SceneCount(DuplicateWorldMap.entryWorldSceneID); ++i)
            {
                for (int j = 0; j < 2; ++j)
                {
                    G_FightingScene gametable = new G_FightingScene();
                    ScriptInfo.GetFightingScene(DuplicateWorldMap.entryWorldSceneID + 1, i + 1, j, ref gametable);
                    max += gametable.iMaxStar;
                }
            }
            return max;
        }
    }
    public static int starNumCur
    {
        get
        {
            // Adds iSceneStar over every difficulty entry of every sub-scene in the current
            // world's data.
            if (DuplicateScenario.mSceneInfoEx == null)
            {
                return 0;
            }
            int cur = 0;
            foreach (SceneInfoEx[] item in DuplicateScenario.mSceneInfoEx)
            {
                foreach (SceneInfoEx item2 in item)
                {
                    cur += item2.sceneInfo.iSceneStar;
                }
            }
            return cur;
        }
    }
    public static int iDifficultyCur
    {
        get { return difficulty[DuplicateWorldMap.entryWorldSceneID][sceneSelectID]; }
        set { difficulty[DuplicateWorldMap.entryWorldSceneID][sceneSelectID] = value; }
    }
    public static int SceneProgressID
    {
        get
        {
            // Returns the first open sub-scene with no stars on its first entry, or sceneNum when
            // no such sub-scene exists.
            for (int i = 0; i < sceneNum; ++i)
            {
                if (mSceneInfoEx[i][0].isOpen == true && mSceneInfoEx[i][0].sceneInfo.iSceneStar <= 0)
                {
                    return i;
                }
            }
            return sceneNum;
        }
    }
    public static SceneInfoEx[][] mSceneInfoEx
    {
        get
        {
            // A missing world is logged and answered with freshly initialised data instead of
            // throwing.
            if (!DuplicateData.mSceneData.ContainsKey(DuplicateWorldMap.entryWorldSceneID))
            {
                Debug.LogError("没有该世界场景数据：id = " + DuplicateWorldMap.entryWorldSceneID);
                return DuplicateData.SceneInfoInit();
            }
            return DuplicateData.mSceneData[DuplicateWorldMap.entryWorldSceneID].scene;
        }
    }
    //地图移动类
    private SceneMove sceneMove;
    public GameObject BG;
    private bool mIsOpenWorldScene = false;
    private void Awake()
    {
        EnemyMap = null;
	    isUpdate = 0;
        AudioMain.PlayMusicAudio(AudioMain.MUSIC_BGM_WORLD, true);
        bDisplayReady = false;
        // The black cover sprite is sized to three screen widths and one screen height plus 2.
        spBlack.cachedTransform.localScale = new Vector3(AutoScale.iManualWidth * 3, AutoScale.iManualHeight + 2, 1);
		EnterGame.bGuideInit = false;
    }
    void Start()
    {
        GlobalMethod.RegistObjectMessage(buttonWorldMap, this.gameObject, "ButtonWorldMap");
        // Loads the background for the world chosen on the map; EntryScene then commits that ID
        // and triggers the full build in Update.
        DrawBackground(DuplicateWorldMap.entryIDTemp, EntryScene);
        labelSceneName.text = DuplicateWorldMap.GetTitle(DuplicateWorldMap.entryIDTemp, -1);
        buttonExit.SetActive(DuplicateData.mTownOpen);
    }
    /// <summary>
    /// Turned off during closing so anchored children do not reposition themselves while the window
    /// slides away.
    /// </summary>
    private void EnableAnchor(bool bEnable)
    {
        Transform UIRoot = transform.Find("Panel - UI");
        if (UIRoot)
        {
            UIAnchor[] ui = UIRoot.GetComponentsInChildren<UIAnchor>();
            foreach (UIAnchor item in ui)
            {
                item.enabled = bEnable;
            }
        }
    }
    private void OnHideFinish(UITweener tween)
    {
        Destroy(gameObject);
    }
    protected override void OnOpen()
    {
        OnOpenSound();
    }
    protected override void OnClose()
    {
        OnCloseSound();
        // Slides the window up by the screen height plus 2 over 0.5 seconds; OnHideFinish destroys
        // it when the tween ends.
        TweenPosition ta = TweenPosition.Begin(this.gameObject, 0.5f, new Vector3(0, (float)(AutoScale.iManualHeight + 2), transform.localPosition.z));
        ta.method = UITweener.Method.EaseIn;
        ta.onFinished = OnHideFinish;
        EnableAnchor(false);
    }

    void Update()
    {
        if (bDisplayReady)
        {
            // Cleared first, so the following block runs once per completed enemy-map build.
            bDisplayReady = false;

            EnterGame.EnterGuide();
            MasterData.Status = MasterData.MasterStatus.STAT_TOWN;
            Toast.Dequeue();
            PopupWnd.Dequeue();
            ToastSingle.Dequeue();
            sceneMove.SetAimSceneID(sceneSelectID);
            GuideArrow.Continue();
            // Invite state 1 shows the invite box; state 3 joins the invited room and then resets
            // the state to 0.
            if (TeamDuplicateMessage.mInviteState == 1)
            {
                TeamDuplicateMessage.MessageBoxInvite();
            }
            else if (TeamDuplicateMessage.mInviteState == 3)
            {
                TeamRoomList.SendAddRoomMessage(TeamDuplicateMessage.mInvitePlayer.iRoomID);
                TeamDuplicateMessage.mInviteState = 0;
            }
        }
        if (isUpdate > 0)
        {
            isUpdate = 0;
            // Usually the background already matches, so UpdateInit runs at once; otherwise it
            // runs after the atlas loads.
            DrawBackground(DuplicateWorldMap.entryWorldSceneID, UpdateInit);
        }
    }
    private void UpdateInit()
    {
        DuplicateScenarioInit();
        reward.CheckReword();
    }

    private void EntryScene()
    {
        SendMessageEntryScene(DuplicateWorldMap.entryIDTemp);
    }

    /// <summary>
    /// Static so other screens can switch worlds; it only sets flags, and the open window rebuilds
    /// on its next Update.
    /// </summary>
    public static void SendMessageEntryScene(int ID)
    {
        Debug.Log("进入场景ID = " + ID);
        DuplicateWorldMap.entryWorldSceneID = ID;
        isUpdate = 1;
        Reward.isUpdate = true;
    }

    /// <summary>
    /// Any existing enemy map is destroyed first, then func runs synchronously if the atlas is
    /// already shown or from the load callback. Example: worldID 7 is clamped to bgID 5 and loads
    /// "bg_fuben6".
    /// </summary>
    private void DrawBackground(int worldID, DelegateDo func = null)
    {
        //先清除
        if (EnemyMap != null)
        {
            Destroy(EnemyMap);
            EnemyMap = null;
        }
        //判断是否加载图片
        if (bgID == worldID)
        {
            if (func != null)
            {
                func();
            }
            return;
        }
        else
        {
            #region 错误处理
            // A negative ID is only logged; loading still continues with it.
            if (worldID < 0)
            {
                Debug.LogError("错误世界场景ID = " + worldID);
            }
            #endregion
            bgID = worldID;
            if (bgID > 5)
            {
                bgID = 5;
            }
            string atlasName = "Atlas/Background/bg_fuben" + (bgID + 1);
            AssetBundleLoader.LoadAtlas(atlasName, null, delegate(UIAtlas atlas, UISprite sprite)
            {
                DrawBackground(atlas);
                if (func != null)
                {
                    func();
                }
            });
        }
    }

    /// <summary>
    /// Applies the atlas, then scales the sprite by 1/0.8 (1.25x its pixel-perfect size). The
    /// SceneMove map size and the drag collider both take that scaled size so their bounds match
    /// the picture.
    /// </summary>
    private void DrawBackground(UIAtlas atlas)
    {
        //设置背景图片
        UISprite sp = this.BG.transform.FindChild("Background").GetComponent<UISprite>();
        sp.atlas = atlas;
        sp.MakePixelPerfect();
        sp.transform.localScale = new Vector3(sp.transform.localScale.x / 0.8f, sp.transform.localScale.y / 0.8f, sp.transform.localScale.z);
        GameObject parent = GameObject.Find("PanelScenario/Panel - BG");
        parent.transform.localPosition = Vector3.zero;
        //判断场景组件是否添加
        if (this.sceneMove == null)
        {
            // Added only once per window; later draws reuse the same component.
            this.sceneMove = parent.AddComponent<SceneMove>();
        }
        UISprite background = this.BG.transform.FindChild("Background").GetComponent<UISprite>();
        this.sceneMove.mapHeight = background.transform.localScale.y;
        this.sceneMove.mapWidth = background.transform.localScale.x;
        this.sceneMove.m_PositionType = ItemMove.PositionType.Buttom_Left;

        BoxCollider boxCollder = parent.GetComponentInChildren<BoxCollider>();
        Vector3 size = new Vector3(background.transform.localScale.x, background.transform.localScale.y, 0);
        boxCollder.size = size;
    }

    private static int sceneNum
    {
        get { return DuplicateData.SceneCount(DuplicateWorldMap.entryWorldSceneID); }
    }
    //场景初始化
    private void DuplicateScenarioInit()
    {
        EnemyInit();
        labelSceneName.text = DuplicateWorldMap.GetTitle(DuplicateWorldMap.entryWorldSceneID, -1);
        int num = 0;
        for (int i = 0; i < sceneNum; i++)
        {
            G_FightingScene gametable = new G_FightingScene();
            ScriptInfo.GetFightingScene(DuplicateWorldMap.entryWorldSceneID + 1, i + 1, difficulty[DuplicateWorldMap.entryWorldSceneID][i], ref gametable);
            if (gametable.iOpenCondition == -1)
            {
                num++;
            }
        }
        mLabelPercent.text = (m_PassLevelNum * 100) / (sceneNum - num) + "%";
    }

    //敌军数据初始化
    private void EnemyInit()
    {
		int worldID = DuplicateWorldMap.entryWorldSceneID;
        //先运行销毁当前所有敌人地图
        if (EnemyMap != null)
        {
            Destroy(EnemyMap);
            EnemyMap = null;
        }

        string path = "DynamicPrefabs/Duplicate/EnemyMap/EnemyMap" + worldID;

        AssetBundleLoader.AddChild(GameObject.Find(@"Panel - BG"), path, null, delegate(GameObject go)
        {
            EnemyMap = go;
            EnemyMap.name = "EnemyMap";
            EnemyPointInit();
            bDisplayReady = true;
        });
    }
    //敌人触发点初始化
    private void EnemyPointInit()
    {
        ///取任务id
        GetTaskSceneID();
        //寻找最后一个通关的敌人点id
        m_PassLevelNum = 0;
        for (int i = 0; i < sceneNum; i++)
        {
            if (mSceneInfoEx[i][0].isOpen && mSceneInfoEx[i][0].sceneInfo.iSceneStar > 0)
            {
                m_PassLevelNum++;
            }
        }
        // In the same world as the last build, with points still left and a changed nonzero
        // previous count, selection moves to the index equal to the passed count. Example: 3
        // passed before and 4 now of 10 selects index 4.
        if (m_LastWorldID == DuplicateWorldMap.entryWorldSceneID && m_PassLevelNum != sceneNum && mLastPassLevelNum != 0 && mLastPassLevelNum != m_PassLevelNum)
        {
            sceneSelectID = m_PassLevelNum;
        }
        m_LastWorldID = DuplicateWorldMap.entryWorldSceneID;
        // An active auto-run overrides any other selection with its own sub-scene.
        if (DuplicateData.mTrusteeship.mState != TrusteeshipState.NULL)
        {
            sceneSelectID = DuplicateData.mTrusteeship.mSceneID;
        }

        // True only when the selected point is open, which gates the simulated click below.
        bool state = false;
        for (int i = 0; i < sceneNum; i++)
        {
            #region 敌人点创建
            bool pMission = false;
            EnemyState state2;
            if (mSceneInfoEx[i][0].isOpen)
            {
                state2 = EnemyState.VISIBLE_CAN_FIGHTING;
                if (mSceneInfoEx[i][0].sceneInfo.iSceneStar > 0)
                {
                    //如果有通关信息则显示已通过的敌人点
                    state2 = EnemyState.VISIBLE_AND_FOUGHT;
                }
                //t添加显示任务
                if (GetTaskEnemy(DuplicateWorldMap.entryWorldSceneID, i))
                {
                    pMission = true;
                }
                //剧情引导
                if (i == sceneSelectID)
                {
                    state = true;
                }
            }
            else if (i <= m_VisibleSceneIDMax)
            {
                state2 = EnemyState.VISIBLE;
            }
            else
            {
                state2 = EnemyState.INVISIBLE;
            }
            // On the first entry of a session, cleared points that offer more than one difficulty
            // are preset to difficulty 1; the flag is cleared at the end of this method.
            if (DuplicateData.mIsFirstEntry == true)
            {
                G_FightingScene gametable = new G_FightingScene();
                ScriptInfo.GetFightingScene(DuplicateWorldMap.entryWorldSceneID + 1, i + 1, 0, ref gametable);
                if (gametable.iDifficultyNum > 1 && state2 == EnemyState.VISIBLE_AND_FOUGHT)
                {
                    difficulty[DuplicateWorldMap.entryWorldSceneID][i] = 1;
                }
            }
            // The prefab needs one child named by each sub-scene index.
            Transform enemy = EnemyMap.transform.FindChild(i.ToString());
            enemy.GetComponentInChildren<Enemy>().EnemyCreate(EnemyMap, i, difficulty[DuplicateWorldMap.entryWorldSceneID][i], state2, pMission, i == sceneSelectID ? true : false);
            #endregion
        }
        mLastPassLevelNum = m_PassLevelNum;
        if (state == true)
        {
            //设置地图位置
            EnemyMap.transform.FindChild(sceneSelectID.ToString()).GetComponentInChildren<ImageButton>().OnClick();
        }
        DuplicateData.mIsFirstEntry = false;
    }

    /// <summary>
    /// Does nothing while the town is locked. Without a pending Town load and with the world map
    /// not opened from here, it loads Town; otherwise it closes the window and switches to town
    /// music.
    /// </summary>
    public override void OnButtonExit(GameObject go)
    {
        isButtonPress = false;
        if (DuplicateData.mTownOpen == false)
        {
            return;
        }
        if (Loading.NextLevelName != "Town" && mIsOpenWorldScene == false)
        {
            Loading.LoadLevel("Town");
        }
        else
        {
	        base.OnButtonExit(go);
        	AudioMain.PlayMusicAudio(AudioMain.MUSIC_BGM_TOWN, true);
        }
        mIsOpenWorldScene = false;
        DuplicateMessage.m_ReOpen = false;
        Resources.UnloadUnusedAssets();
    }

    void ButtonWorldMap(GameObject go)
    {
        // Marks that the world map was opened from here, so a later exit closes the window instead
        // of loading Town.
        mIsOpenWorldScene = true;
        WndBase.Create("PanelWorldMap");
    }

    private static int[] ArrayInit(int a, int len)
    {
        int[] arr = new int[len];
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i] = a;
        }
        return arr;
    }

    private void OnDestroy()
    {
        // Releases the Create guard so the window can be opened again.
        isButtonPress = false;
    }

    /// <summary>
    /// Resets the session-wide static state; only difficulty rows 0 to 5 are refilled with zeros.
    /// </summary>
    public static void Destroy()
    {
        isButtonPress = false;
        for (int i = 0; i < 6; i++)
        {
            difficulty[i] = ArrayInit(0, 40);
        }
        isUpdate = 0;
        m_SceneSelectID = new int[6];
        DuplicateMessage.m_ReOpen = false;
        mLastPassLevelNum = 0;
        DuplicateData.mIsFirstEntry = true;
        DuplicateData.mTrusteeship = new DuplicateTrusteeship();
    }

    /// <summary>
    /// Records, for each unfinished sub-task of type 2000, the point its iCheckP encodes, read as
    /// difficulty*100000 + world*1000 + scene, all 1-based. Example: 203005 gives difficulty 1,
    /// world 2, scene 4 and key 2004.
    /// </summary>
    private void GetTaskSceneID()
    {
        foreach (KeyValuePair<int, TaskData> item in TASKS.m_taskData)
        {
            if (item.Value.subTaskList == null)
            {
                continue;
            }
            foreach (SubTaskInfo sub in item.Value.subTaskList)
            {
                if (sub.iType != 2000 || sub.iDoneTime >= sub.iTotalTime)
                {
                    continue;
                }
                G_TaskDuplicate gtaskebemy = new G_TaskDuplicate();
                ScriptInfo.GetDuplicateTaskInfo(sub.iSubID, ref gtaskebemy);
                if (gtaskebemy.iCheckP <= 100000)
                {
                    continue;
                }
                int w = gtaskebemy.iCheckP % 100000 / 1000 - 1;
                int sid = gtaskebemy.iCheckP % 1000 - 1;
                int p = gtaskebemy.iCheckP / 100000 - 1;
                TaskDuplicate td = new TaskDuplicate();
                td.worldID = w;
                td.sceneID = sid;
                td.difficulty = p;
                int id = w * 1000 + sid;
                // Difficulty is not part of the key, so a later task for the same point replaces
                // the earlier entry.
                if (mTaskEnemy.ContainsKey(id))
                {
                    mTaskEnemy[id] = td;
                }
                else
                {
                    mTaskEnemy.Add(id, td);
                }
            }
        }
    }

    private bool GetTaskEnemy(int worldID, int sceneID)
    {
        if (mTaskEnemy.ContainsKey(worldID * 1000 + sceneID))
        {
            return true;
        }
        return false;
    }

    #region 页面消息响应
    /// <summary>
    /// isButtonPress blocks repeated opening until OnDestroy, OnButtonExit or Destroy clears it;
    /// the new window is pushed to z = 100.
    /// </summary>
    public static void Create(AssetBundleLoader.DelegateFinish func = null)
    {
        if (isButtonPress)
        {
            return;
        }
        isButtonPress = true;
        WndBase.Create("PanelScenario", null, delegate(GameObject go)
        {
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 100);
            TeamDuplicateMessage.mIsBattle = false;
            if (func != null)
            {
                func(go);
            }
        });
    }

    private static bool isButtonPress = false;

	
    /// <summary>
    /// 根据世界id 和子id 引导
    /// </summary>
    /// <param name="worldID"></param>
    /// <param name="sceneID"></param>
    /// <returns>返回标记值 -1代表 worldID错误 -2 代表 sceneID错误 1代表 引导失败  2 代表 无需进入 3 代表 进入并引导</returns>
    public static int GuideScene(int worldID, int sceneID)
    {
        // Stays 1 when no scenario window is open; the world and selection are still stored for
        // the next entry.
        int flag = 1;

        if (worldID < 0 || worldID >= m_SceneSelectID.Length)
        {
            Debug.LogError("副本引导错误，世界场景ID = " + worldID);
            return -1;
        }
        // 40 matches the length of each difficulty row.
        if (sceneID < 0 || sceneID >= 40)
        {
            Debug.LogError("副本引导错误，子场景ID = " + sceneID);
            return -2;
        }
        DuplicateScenario duplicate = WndBase.GetInstance<DuplicateScenario>();
        if (duplicate != null)
        {
            if (DuplicateWorldMap.entryWorldSceneID != worldID)
            {
                SendMessageEntryScene(worldID);
                flag = 3;
            }
            else
            {
                flag = 2;
            }
        }
        DuplicateWorldMap.entryIDTemp = worldID;
        m_SceneSelectID[worldID] = sceneID;
        Debug.Log("GuideScene flag = " + flag);
        return flag;
    }

    /// <summary>
    /// 检查副本任务情况：返回 true完成 false 还是未完成
    /// </summary>
    /// <returns></returns>
    public static bool CheckDuplicateTask()
    {
        DuplicateMessage.m_ReOpen = false;
        foreach (KeyValuePair<int, TaskData> item in TASKS.m_taskData)
        {
            if (item.Value.bIsDone == false)
            {
                continue;
            }
            List<SubTaskInfo> list = item.Value.subTaskList;
            if (list == null)
            {
                continue;
            }
            foreach (SubTaskInfo sub in list)
            {
                if (sub.iType != 2000)
                {
                    continue;
                }
                G_TaskDuplicate gtaskebemy = new G_TaskDuplicate();
                ScriptInfo.GetDuplicateTaskInfo(sub.iSubID, ref gtaskebemy);
                if (gtaskebemy.iCheckP <= 100000)
                {
                    continue;
                }
                int w = gtaskebemy.iCheckP % 100000 / 1000 - 1;
                int s = gtaskebemy.iCheckP % 1000 - 1;
                int d = gtaskebemy.iCheckP / 100000 - 1;
                if (w == DuplicateWorldMap.entryWorldSceneID && s == sceneSelectID && d == DuplicateScenario.iDifficultyCur)
                {
                    DuplicateMessage.m_ReOpen = false;
                    return false;
                }
            }
        }
        return true;
    }
    #endregion
}
