/*
 * Shows the world selection screen. Start greys out and disables ten world buttons, then the first
 * Update re-enables those of worlds 0 to 5 that are open and whose entry grade the player has
 * reached. Clicking an enabled world stores its index, read from the button's name, in entryIDTemp
 * and opens DuplicateScenario, which reads that static field. The static fields are shared with
 * DuplicateScenario and reset by Destroy.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 世界地图脚本
/// </summary>
public class DuplicateWorldMap : WndBase
{
    //进入的世界场景ID
    public static int entryWorldSceneID = 0;
    //进入的临时的世界场景ID 用于传值 防止数据传送错误
    public static int entryIDTemp = 0;
    /// <summary>
    /// Set in Start and consumed once by Update, so world buttons are enabled after all ten have
    /// been greyed.
    /// </summary>
    public static bool isUpdate = false;
    //字典为每个世界设置一个搜索表
    Dictionary<int, G_WorldScene> worldScene = new Dictionary<int, G_WorldScene>();
    public UISlicedSprite spBlack;
    void Awake()
    {
        isUpdate = false;
        spBlack.cachedTransform.localScale = new Vector3(AutoScale.iManualWidth * 3, AutoScale.iManualHeight + 2, 1);
    }
    void Start()
    {
        Debug.Log("enter duplicate");
        WorldMapInit();
        isUpdate = true;

    }
    void Update()
    {
        if (isUpdate)
        {
            isUpdate = false;

            for (int i = 0; i < 6; i++)
            {
                if (DuplicateData.IsWorldSceneOpen(i))
                {
                    CMD_G_MasterData master = TownMain.GetMasterInfo();
                    G_WorldScene world = new G_WorldScene();
                    ScriptInfo.GetWorldScene(i + 1, ref world);
                    // The player's grade must reach the world's iEnterGroup for its button to be
                    // enabled.
                    if (master.iGrade >= world.iEnterGroup)
                    {
                        WorldSceneButtonInit(i, true);
                    }
                }
            }
            // Runs once, after the buttons have been enabled.
            TaskLocalMsg.CheckWordDuplicateCheckP();
        }
    }

    #region 页面方法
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
        // Slides the window up by the screen height over 0.5 seconds; OnHideFinish destroys it
        // afterwards.
        TweenPosition ta = TweenPosition.Begin(this.gameObject, 0.5f, new Vector3(0, AutoScale.iManualHeight, 0));
        ta.method = UITweener.Method.EaseIn;
        ta.onFinished = OnHideFinish;

        Transform UIRoot = transform.Find("UI");
        if (UIRoot)
        {
            UIAnchor[] ui = UIRoot.GetComponentsInChildren<UIAnchor>();
            foreach (UIAnchor item in ui)
            {
                item.enabled = false;
            }
        }
    }
    #endregion
    //世界场景初始化
    private void WorldMapInit()
    {
        for (int i = 0; i < 10; i++)
        {
            WorldSceneButtonInit(i, false);
        }
    }
    //世界场景按键初始化
    public void WorldSceneButtonInit(int ID, bool isFulfil)
    {
        GameObject worldScene = GameObject.Find("WorldScene/" + ID);
        if (isFulfil == true)
        {
            worldScene.transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;
            GlobalMethod.RegistObjectMessage(worldScene, this.gameObject, "ButtonEntryScenario");
        }
        else
        {
            worldScene.transform.FindChild("Background").GetComponent<UISprite>().color = Color.gray;
        }
        worldScene.GetComponent<BoxCollider>().enabled = isFulfil;
    }

    #region 页面消息响应
    private void ButtonEntryScenario(GameObject go)
    {
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
        // The button's object name must be the numeric world index, or Convert.ToInt32 throws.
        entryIDTemp = System.Convert.ToInt32(go.name);
        Debug.Log("进入世界场景：ID= " + DuplicateWorldMap.entryIDTemp);
        DuplicateScenario.Create();
        DuplicateMessage.m_ReOpen = true;
        System.GC.Collect();
        DuplicateScenario.m_EntryID = 0;
    }
    /// <summary>
    /// A non-null go also reopens the scenario window after closing; a null go only closes.
    /// </summary>
    public override void OnButtonExit(GameObject go)
    {
        if (go != null)
        {
            base.OnButtonExit(go);
            DuplicateScenario.Create(null);
        }
        else
        {
            base.OnButtonExit(go);
        }
    }
    #endregion
    //获取副本名称
    public static string GetTitle(int ID, int percent)
    {
        G_WorldScene worldScene = new G_WorldScene();
        ScriptInfo.GetWorldScene(ID + 1, ref worldScene);
        // The name is a byte array decoded as UTF-8 with trailing NUL padding removed.
        string name = System.Text.Encoding.UTF8.GetString(worldScene.cSceneName).TrimEnd('\0');
        if (string.IsNullOrEmpty(name))
        {
            return string.Empty;
        }
        string level;
        if (ID < 5)
        {
            G_WorldScene temp = new G_WorldScene();
            ScriptInfo.GetWorldScene(ID + 2, ref temp);
            if (temp.iEnterGroup <= 0)
            {
                temp.iEnterGroup = 50;
            }
            level = worldScene.iEnterGroup + "-" + temp.iEnterGroup + "级";
        }
        else
        {
            level = worldScene.iEnterGroup + "-" + 99 + "级";
        }
        if (percent < 0)
        {
            return name + " " + level;
        }
        else
        {
            return name + " " + level + " " + percent + "%";
        }
    }

    /// <summary>
    /// Resets the shared world selection and reopens access to the town.
    /// </summary>
    public static void Destroy()
    {
        entryIDTemp = 0;
        entryWorldSceneID = 0;
        isUpdate = false;
        DuplicateData.mTownOpen = true;
    }
}
