/*
 * Base for master-style windows. It keeps at most one open window in the static Wnd, gives each
 * window a collider and a full-screen red mask, and loads window prefabs under a named root
 * object. Create loads a prefab asynchronously, names it, calls OnOpen and records lastWindow; the
 * static isCreating flag drops other Create calls until the load callback ends. OnOpen calls Init,
 * which closes any other open window before taking over Wnd, and then starts InitDisplay.
 * Subclasses override InitDisplay and UpdateDisplay and call the Check* helpers to set up their
 * tab and function buttons.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MasterWnd : BaseWnd
{
        /// <summary>
        /// Name of the scene object that windows are loaded under; goRoot looks it up by this name
        /// on every access.
        /// </summary>
        public const string strRoot = "PanelUI 1 Window";
        // ==================================================================================
        // 唯一对象
        public static MasterWnd Wnd = null;
        // ==================================================================================
        // 组件成员
        public GameObject btnExit;
        /// <summary>
        /// Area used to size the window collider; Init falls back to the window's own transform
        /// when it is unset.
        /// </summary>
        public Transform Block;
        public UILabel WindowName;
        // ==================================================================================
        // 其他数据成员
        public static string lastWindow;
        /// <summary>
        /// When true, Create records this window's prefab path in lastWindow.
        /// </summary>
        public bool bReopen;
        public static GameObject goRoot
        {
                get
                {
                        // GameObject.Find runs on each access and returns null if no active object
                        // has this name.
                        return GameObject.Find(strRoot);
                }
        }

        /// 是否显示半透明红色蒙版
        public bool bMark = true;

        /// <summary>
        /// With Cancel, clicking the mask also closes the window, wired in InitCloseMessage.
        /// </summary>
        public EventBlocker.EventBlockType blockType;
        /// <summary>
        /// Created in Init. InitCloseMessage uses it when blockType is Cancel, so Init has to run
        /// before that.
        /// </summary>
        UISprite spMark = null;
        // ==================================================================================
        // 构造 / 初始化 / 摧毁
        // ==================================================================================
        void InitCloseMessage()
        {
                // Exit clicks call OnButtonExit with the clicked object, which takes the OnClose
                // path.
                GlobalMethod.RegistObjectMessage(btnExit, gameObject, "OnButtonExit", UIButtonMessage.Trigger.OnClick, true);
                if (blockType == EventBlocker.EventBlockType.Cancel)
                        GlobalMethod.RegistObjectMessage(spMark.gameObject, gameObject, "OnButtonExit", UIButtonMessage.Trigger.OnClick, true);
        }

        /// <summary>
        /// True from the start of Create until its load callback finishes.
        /// </summary>
        static bool isCreating = false;

        protected virtual void Init()
        {
                // If a different window is open, it is destroyed through OnButtonExit(null) and
                // the tab sound plays. Calling Init again on the current window returns at once
                // without rebuilding anything.
                if (Wnd != null)
                {
                        if (Wnd != this)
                                Wnd.OnButtonExit(null);
                        else
                                return;

                        // 建议在子类重写 OnButtonExit 之后添加打开音效
                        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT);
                }

                Wnd = this;

                cachedTransform.localPosition = Vector3.zero;

                if (Block == null)
                        Block = cachedTransform;

                // The collider keeps the x/y centre and size of the Block bounds, placed at z = 1
                // with zero depth.
                Bounds bnd = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, Block);
                BoxCollider box = gameObject.GetComponent<BoxCollider>();
                if (box == null)
                        box = gameObject.AddComponent<BoxCollider>();
                box.center = new Vector3(bnd.center.x, bnd.center.y, 1);
                box.size = new Vector3(bnd.size.x, bnd.size.y, 0);

                // 半透明蒙版
                GameObject goMark = NGUITools.AddChild(gameObject);
                goMark.name = "_Mark";
                // The mask sits at z = 2 behind the window collider and has its own UIPanel.
                goMark.transform.localPosition = new Vector3(0, 0, 2);
                goMark.AddComponent<UIPanel>();
                // NOTE: 这张图 (win_hongdi) 无变化, UICommon.bundle 中修改名称会有 NGUI 报 warning, 故暂以
                // 硬代码的方式绑定图片
                spMark = NGUITools.AddSprite(goMark, null, "win_hongdi");
                AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon",
                                         spMark,
                                            delegate (UIAtlas atlas, UISprite sp)
                {
                        sp.name = "spMark";
                        // Scale 9999 makes the sprite cover the screen. With bMark false it is
                        // invisible (alpha 0), but its collider still catches clicks.
                        sp.cachedTransform.localScale = new Vector3(9999, 9999, 1);
                        sp.alpha = bMark ? 1 : 0;
                        box = spMark.gameObject.AddComponent<BoxCollider>();
                        box.size = new Vector3(9999, 9999, 0);
                });
        }

        void OnHideTip()
        {
                BaseTip.Hide();
        }

        ///Desc:摧毁后的重用问题，忘记必须添加此判断，导致再次打开均黑窗
        protected virtual void OnDestroy()
        {
                // Clears Wnd only if it still points here, so destroying an old window never
                // unregisters a newer one.
                if (Wnd == this)
                        Wnd = null;
        }

        protected UILabel FloatTip(string text)
        {
                // Adds a label at z = -10, in front of the window, using WindowName's font;
                // WindowName must be assigned. The caller owns the label it returns.
                UILabel lb = NGUITools.AddWidget<UILabel>(gameObject);
                lb.cachedTransform.localPosition = new Vector3(0, 0, -10);
                lb.font = WindowName.font;
                lb.text = text;
                lb.MakePixelPerfect();
                return lb;
        }

        // ==================================================================================
        // 事件处理器
        protected override void OnOpen()
        {
                // With no window open, Init runs and then the base OnOpen. Otherwise Init closes
                // the current window, and the close messages and display coroutine are started
                // here directly.
                if (Wnd == null)
                {
                        Init();
                        base.OnOpen();
                }
                else
                {
                        Init();
                        InitCloseMessage();

                        StartCoroutine(InitDisplay());
                }
        }

        /// 窗口每次开启都运行
        protected override void InitDisplay(object obj)
        {
                // The display coroutine is started first, then the exit button (and mask, if
                // Cancel) are wired.
                StartCoroutine(InitDisplay());
                InitCloseMessage();
        }

        protected virtual IEnumerator InitDisplay()
        {
                // The default just yields one frame; subclasses override it to fill in their
                // content.
                yield return null;
        }

        public virtual void UpdateDisplay(object obj)
        {
        }

        public void UpdateDisplay() { UpdateDisplay(null); }

        public virtual void ShowItemTip(object obj)
        {
        }

        // 窗口退出。
        public virtual void OnButtonExit(GameObject go = null)
        {
                // Cleared on every exit, so a closed window is never listed for reopening.
                lastWindow = string.Empty;

                // A GameObject argument (a button click) goes through OnClose. Null, as in
                // programmatic closing, destroys the object at once and clears Wnd.
                if (go)
                        OnClose();
                else
                {
                        GameObject.Destroy(gameObject);
                        Wnd = null;
                }
        }

        protected void CheckSmithyFunc()
        {
                // Does nothing unless function locking is on.
                if (!GlobalMethod.bLockFunc)
                        return;

                List<MainUI.FUNC> l = new List<MainUI.FUNC>()
                {
                        { MainUI.FUNC.Smithing },{ MainUI.FUNC.Embed },
                        { MainUI.FUNC.Design },  { MainUI.FUNC.Forge },
                };

                for (int i = 0; i < l.Count; i++)
                {
                        // Button i in SmithyFrame takes the unlock grade and task of the i-th
                        // entry in the list above, so the button order in the prefab must match
                        // the list.
                        ButtonWnd bw = cachedTransform.Find("SmithyFrame/Button" + i).
                            GetComponent<ButtonWnd>();
                        CMD_G_FunctionOpen info = PlayerData.MyData.GetData<CMD_G_FunctionOpen>((int)PlayerData.DICT_TYPE.FuncOpen,
                            (long)l[i]);
                        bw.needGrade = info.iGrade;
                        bw.needTask = info.iTaskID;
                }
        }

        protected void CheckMasterFunc()
        {
                if (!GlobalMethod.bLockFunc)
                        return;

                List<MainUI.FUNC> l = new List<MainUI.FUNC>()
                {
                        { MainUI.FUNC.Bag },     { MainUI.FUNC.Detail },
                        { MainUI.FUNC.Rank },    { MainUI.FUNC.Talent },
                        { MainUI.FUNC.Enchant }, 
                };

                for (int i = 0; i < l.Count; i++)
                {
                        // Buttons MasterFrame/Button0 to Button4 map in order to Bag, Detail,
                        // Rank, Talent and Enchant.
                        ButtonWnd bw = cachedTransform.Find("MasterFrame/Button" + i).
                            GetComponent<ButtonWnd>();
                        CMD_G_FunctionOpen info = PlayerData.MyData.GetData<CMD_G_FunctionOpen>((int)PlayerData.DICT_TYPE.FuncOpen,
                            (long)l[i]);
                        bw.needGrade = info.iGrade;
                        bw.needTask = info.iTaskID;

                        // KF2P 的附魔功能引导在音乐器
                        // 所以去掉这个功能引导
                        if (l[i] == MainUI.FUNC.Enchant)
                                bw.gameObject.SetActive(false);
                }
        }

        protected void CheckDailyFunc()
        {
                if (!GlobalMethod.bLockFunc)
                        return;

                List<MainUI.FUNC> l = new List<MainUI.FUNC>()
                {
                        { MainUI.FUNC.SignIn }, { MainUI.FUNC.Active },
                };

                for (int i = 0; i < l.Count; i++)
                {
                        // GOCheck/Button0 maps to SignIn and Button1 to Active.
                        ButtonWnd bw = cachedTransform.Find("GOCheck/Button" + i).
                            GetComponent<ButtonWnd>();
                        CMD_G_FunctionOpen info = PlayerData.MyData.GetData<CMD_G_FunctionOpen>((int)PlayerData.DICT_TYPE.FuncOpen,
                            (long)l[i]);
                        bw.needGrade = info.iGrade;
                        bw.needTask = info.iTaskID;
                }
        }

        protected void CheckRewardFunc()
        {
                // Counts the tabs already shown; each visible tab takes the next slot 110 units
                // below the previous one, starting at y = 45.
                int iCount = 0;
                Transform t;

                // VIP
                t = cachedTransform.Find("GOCheck/ckVIP");

                // 是 VIP 并且尚有可领取的奖励
                if (VIPData.IsVIP() && VIPData.GetGiftID() != 0)
                        t.localPosition = new Vector3(0, 45 - 110 * iCount++, 0);
                else
                        t.gameObject.SetActive(false);

                // Rank

                t = cachedTransform.Find("GOCheck/ckRank");

                // Rank is shown only when the function is unlocked and the salary quest is still
                // claimable, the same test RewardRankWnd uses.
                if (MainUI.GetFunc(MainUI.FUNC.Rank))
                {
                        CMD_G_DailyQuestData data = PlayerData.MyData.GetData<CMD_G_DailyQuestData>(
                            (int)PlayerData.DICT_TYPE.QuestInfo,
                            (int)PlayerData.QUEST_ID.RankReward);

                        if (data.iFinish == 0 ||
                            data.iCurrent < data.iFinish)
                                t.localPosition = new Vector3(0, 45 - 110 * iCount++, 0);
                        else
                                t.gameObject.SetActive(false);
                }
                else
                {
                        t.gameObject.SetActive(false);
                }

                // Push
                t = cachedTransform.Find("GOCheck/ckPush");

                // The push tab is shown only while ActivitiesData reports a present.
                if (ActivitiesData.hasPresent())
                        t.localPosition = new Vector3(0, 45 - 110 * iCount++, 0);
                else
                        t.gameObject.SetActive(false);
        }

        public static bool Creating
        {
                get { return isCreating; }
        }

        public static void Create(string strPrefab,
                                  object param = null,
                                  AssetBundleLoader.DelegateAdded onCreated = null)
        {
                // A request made while another window is loading is dropped, not queued.
                if (isCreating)
                        return;

                isCreating = true;

                Debug.Log("Wnd Create: " + strPrefab);
                // 强引导压暂时压住
                // 主界面发出请求之后，压住强引导
                GuideArrow.Pause();

                AssetBundleLoader.AddChild(
                     goRoot, "DynamicPrefabs/" + strPrefab, param, delegate(GameObject go)
                {
                        if (go)
                        {
                                Unit.goTemp = Unit.CreateSubPanel(go);

                                // Clone()中会吧 name 中的 Clone 置空
                                go.name = strPrefab.Substring(strPrefab.LastIndexOf('/') + 1);

                                // The prefab must carry a MasterWnd component. OnOpen runs before
                                // lastWindow is set and before the caller's onCreated.
                                MasterWnd wnd = go.GetComponent<MasterWnd>();
                                wnd.OnOpen();

                                lastWindow = wnd.bReopen ? strPrefab : string.Empty;

                                if (onCreated != null)
                                        onCreated(go);
                        }
                        else
                        {
                                // If no object is returned, the player sees a "not yet open" toast
                                // and no window opens.
                                Toast.Show("该功能尚未开放");
                        }

                        // Both outcomes resume the guide arrow and clear the flag here, which lets
                        // Create run again.
                        GuideArrow.Continue();
                        isCreating = false;
                });
        }

        public static void CreateNew(string strPrefab,
                                  object param = null,
                                  AssetBundleLoader.DelegateAdded onCreated = null)
        {
                // Closes the current window at once before loading. If another Create is still
                // pending, the load below is dropped and no window is left open.
                if (Wnd != null)
                        Wnd.OnButtonExit(null);

                Create(strPrefab, param, onCreated);
        }

        // 显示物品提示
        public static void ShowItemTip<T>(object obj) where T : MasterWnd
        {
                // The cast gives null when the open window is not a T, so the call is skipped.
                T t = Wnd as T;

                if (t != null)
                        t.ShowItemTip(obj);
        }

        public static void UpdateDisplay<T>(object obj = null) where T : MasterWnd
        {
                T t = Wnd as T;

                if (t != null)
                        t.UpdateDisplay(obj);
        }

        public static T GetInstance<T>() where T : MasterWnd
        {
                return Wnd as T;
        }

        /// shortcut
        public static void CloseCurWnd()
        {
                if (Wnd != null)
                        Wnd.OnButtonExit(null);
        }

        // NOTE: 创建一个覆盖整个窗口的半透明标记
        public static void InitCollider(GameObject go, string strExitFun, bool bMark = true)
        {
                // The window collider is optional; the mask and its click handler below are always
                // added.
                if (bMark)
                {
                        BoxCollider box = go.GetComponent<BoxCollider>();
                        if (box == null)
                                box = go.AddComponent<BoxCollider>();

                        Bounds bnd = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
                        // The collider's centre z ends at -0.5 whatever the bounds' depth, and its
                        // depth is zero.
                        box.center = bnd.center - new Vector3(0, 0, bnd.center.z + 0.5f);
                        box.size = bnd.size - new Vector3(0, 0, bnd.size.z);
                }

                // 半透明蒙版
                GameObject goMark = NGUITools.AddChild(go);
                goMark.name = "_Mark";
                goMark.transform.localPosition = new Vector3(0, 0, 2);
                goMark.AddComponent<UIPanel>();

                // NOTE: 这张图无变化，UICommon.bundle 中修改名称会有 NGUI 报 warning，故暂以
                // 硬代码的方式绑定图片
                UISprite sp = NGUITools.AddSprite(goMark, null, "win_hongdi");
                AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon",
                                         sp,
                                         delegate (UIAtlas atlas, UISprite s)
                {
                        s.name = "spMark";
                        s.cachedTransform.localScale = new Vector3(9999, 9999, 1);
                        // Unlike Init, this mask is always fully opaque.
                        s.alpha = 1;
                });

                // The mask collider is added at once here, not after the atlas loads as in Init.
                BoxCollider boxMark = goMark.gameObject.AddComponent<BoxCollider>();
                boxMark.size = new Vector3(9999, 9999, 0);

                // Mask clicks send strExitFun to go, so go must have a handler with that name.
                GlobalMethod.RegistObjectMessage(goMark, go, strExitFun,
                                 UIButtonMessage.Trigger.OnClick, true);
        }
}
