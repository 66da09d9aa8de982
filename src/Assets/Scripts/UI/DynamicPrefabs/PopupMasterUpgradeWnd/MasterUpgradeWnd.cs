/*
 * Popup shown when the master reaches a new grade; it lists the buildings and functions that open
 * at that grade. Create passes the grade as the popup parameter, and Init stores it in iGrade.
 * Start then adds icons in order: buildings, then main functions, then sub-functions. Each icon is
 * a copy of goSlot placed in one row through the shared counter n, 90 units apart. OnDestroy
 * unloads a texture bundle before the base cleanup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MasterUpgradeWnd : PopupWnd
{
        /// <summary>
        /// Only buildings and function entries whose grade equals this value exactly are listed.
        /// </summary>
        public int iGrade;
        public Number numGrade;
        public UIImageButton btnConfirm;

        public UIPanel pnFunc;
        public GameObject goSlot;

        /// <summary>
        /// Shared by all three Init* methods so the icons continue in one row; the third icon, for
        /// example, lands at x = 180.
        /// </summary>
        int n = 0;

        /// <summary>
        /// Each value is "label|atlas path|sprite name" and is split on '|' into three parts. The
        /// labels of main functions are not displayed.
        /// </summary>
        static readonly Dictionary<MainUI.FUNC, string> dictMainFunc =
            new Dictionary<MainUI.FUNC, string>()
        {
            { MainUI.FUNC.FirstCharge, "首次充值奖励|Atlas/UI/UIMain|sys_14" },
            { MainUI.FUNC.VIPReward,   "VIP奖励|Atlas/UI/UIMain/|sys_15" },
            { MainUI.FUNC.Activity,    "活动|Atlas/UI/UIMain|sys_16" },
            { MainUI.FUNC.Daily,       "签到/活跃度|Atlas/UI/UIMain|sys_17" },
            { MainUI.FUNC.Dungeon,     "副本|Atlas/UI/UIMain|sys_18" },
            { MainUI.FUNC.Bag,         "背包|Atlas/UI/UIMain|sys_7" },
            { MainUI.FUNC.Skill,       "技能|Atlas/UI/UIMain|sys_8" },
            { MainUI.FUNC.Array,       "阵法|Atlas/UI/UIMain|sys_9" },
            { MainUI.FUNC.Clan,        "战队|Atlas/UI/UIMain|sys_20" },
            { MainUI.FUNC.Mall,        "商城|Atlas/UI/UIMain|sys_11" },
            { MainUI.FUNC.Setting,     "设置|Atlas/UI/UIMain|sys_13" },
            { MainUI.FUNC.Chat,        "聊天|Atlas/UI/UIMain|sys_21" },
            { MainUI.FUNC.Friend,      "好友|Atlas/UI/UIMain|sys_12" },
            { MainUI.FUNC.TeamDuplicate,"组队|Atlas/UI/UIMain|sys_23" },
            { MainUI.FUNC.OnlineGift,   "在线奖励|Atlas/UI/UIMain|sys_24" },
            { MainUI.FUNC.LeaderBoard,  "排行榜|Atlas/UI/UIMain|sys_28" },
        };

        /// <summary>
        /// Same format as dictMainFunc, but these labels are shown under the icon.
        /// </summary>
        static readonly Dictionary<MainUI.FUNC, string> dictSubFunc =
            new Dictionary<MainUI.FUNC, string>()
        {
            { MainUI.FUNC.Talent, "神器|DynamicPrefabs/Icon/TaskIcon|mi_18" },
            { MainUI.FUNC.Rank,   "称号|DynamicPrefabs/Icon/TaskIcon|mi_31" },
            { MainUI.FUNC.Enchant,"附魔|DynamicPrefabs/Icon/TaskIcon|mi_37" },
            { MainUI.FUNC.Smithing,"强化|DynamicPrefabs/Icon/TaskIcon|mi_24" },
            { MainUI.FUNC.Forge,  "洗炼|DynamicPrefabs/Icon/TaskIcon|mi_25" },
            { MainUI.FUNC.Embed,  "镶嵌|DynamicPrefabs/Icon/TaskIcon|mi_26" },
            { MainUI.FUNC.Design, "合成|DynamicPrefabs/Icon/TaskIcon|mi_36" },
            { MainUI.FUNC.SignIn, "签到|DynamicPrefabs/Icon/TaskIcon|mi_30" },
            { MainUI.FUNC.Active, "活跃度|DynamicPrefabs/Icon/TaskIcon|mi_41" },
            { MainUI.FUNC.ProfiteerModel,"黑市|DynamicPrefabs/Icon/TaskIcon|mi_7" },
        };

        // ==================================================================================
        // 构造 / 初始化 / 摧毁
        // ==================================================================================
        void Awake()
        {
                // Raises the popup by 10 units; Init sets the position to the origin outright.
                transform.localPosition += new Vector3(0, 10, 0);
        }

        void Start()
        {
                // The confirm button closes the popup through OnClose.
                GlobalMethod.RegistObjectMessage(btnConfirm.gameObject, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick, true);
                InitStat();
                // This call order fixes the left-to-right order of icons: buildings first, then
                // main functions, then sub-functions.
                InitBuilding();
                InitMainFunc();
                InitSubFunc();

                // The template is hidden only after all copies are made, so the copies are cloned
                // while it is still active.
                goSlot.SetActive(false);

                AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_MASTER_UP);
        }

        void Update()
        {
        }

        void InitStat()
        {
                numGrade.SetValue(iGrade.ToString());
        }

        /// <summary>
        /// 初始化功能开放【一级】
        /// </summary>
        void InitMainFunc()
        {
                Dictionary<long, System.ValueType> dict = PlayerData.MyData.GetDict((int)PlayerData.DICT_TYPE.FuncOpen);

                // Each value is unboxed to CMD_G_FunctionOpen by the foreach, so a value of any
                // other type would throw InvalidCastException.
                foreach (CMD_G_FunctionOpen it in dict.Values)
                {
                        string strTemp;

                        // Entries for other grades, or types missing from dictMainFunc, are
                        // skipped.
                        if (it.iGrade == iGrade
                            && dictMainFunc.TryGetValue((MainUI.FUNC)it.iType, out strTemp))
                        {
                                GameObject go = NGUITools.AddChild(pnFunc.gameObject, goSlot);
                                Transform tf = go.transform;
                                UISprite sp = tf.Find("Icon").GetComponent<UISprite>();
                                UILabel lb = tf.Find("Label").GetComponent<UILabel>();

                                tf.localPosition = new Vector3(n++ * 90, 0, 0);

                                string[] strs = strTemp.Split('|');

                                // The sprite name is set only once the atlas has loaded; each
                                // callback captures its own strs.
                                AssetBundleLoader.LoadAtlas(strs[1], sp, delegate (UIAtlas atlas, UISprite s)
                                {
                                        s.spriteName = strs[2];
                                        s.MakePixelPerfect();
                                });

                                // Main functions show only their icon.
                                lb.text = string.Empty;
                        }
                }
        }

        /// <summary>
        /// 初始化功能开放【二级】
        /// </summary>
        void InitSubFunc()
        {
                Dictionary<long, System.ValueType> dict = PlayerData.MyData.GetDict((int)PlayerData.DICT_TYPE.FuncOpen);

                foreach (CMD_G_FunctionOpen it in dict.Values)
                {
                        string strTemp;

                        // Same selection and layout as InitMainFunc, but against dictSubFunc, and
                        // the label text is kept.
                        if (it.iGrade == iGrade
                            && dictSubFunc.TryGetValue((MainUI.FUNC)it.iType, out strTemp))
                        {
                                GameObject go = NGUITools.AddChild(pnFunc.gameObject, goSlot);
                                Transform tf = go.transform;
                                UISprite sp = tf.Find("Icon").GetComponent<UISprite>();
                                UILabel lb = tf.Find("Label").GetComponent<UILabel>();

                                tf.localPosition = new Vector3(n++ * 90, 0, 0);

                                string[] strs = strTemp.Split('|');

                                AssetBundleLoader.LoadAtlas(strs[1], sp, delegate (UIAtlas atlas, UISprite s)
                                {
                                        s.spriteName = strs[2];
                                        s.MakePixelPerfect();
                                });

                                lb.text = strs[0];
                        }
                }
        }

        /// <summary>
        /// 初始化建筑开放
        /// </summary>
        void InitBuilding()
        {
                foreach (BuildingDataInfo info in BuildingManager.buildingDataList.Values)
                {
                        G_Building data = new G_Building();
                        ScriptInfo.GetBuildingData(info.iBuildingID, ref data);

                        // A building is listed when its table entry's iMasterGrade equals the new
                        // grade.
                        if (data.iMasterGrade == iGrade)
                        {
                                GameObject go = NGUITools.AddChild(pnFunc.gameObject, goSlot);
                                Transform tf = go.transform;
                                UISprite sp = tf.Find("Icon").GetComponent<UISprite>();
                                UILabel lb = tf.Find("Label").GetComponent<UILabel>();

                                tf.localPosition = new Vector3(n++ * 90, 0, 0);

                                // The atlas arrives through the callback and is assigned to the
                                // sprite when it does.
                                info.GetBuildingAtlas(delegate (object atlas)
                                {
                                        sp.atlas = (UIAtlas)atlas;
                                }, -1);
                                // The label is the E_BuildingID enum name; an ID with no enum
                                // member shows as its number.
                                lb.text = ((E_BuildingID)(info.iBuildingID)).ToString();

                                GlobalMethod.ScaleSprite(sp, 0, 59);
                        }
                }

        }

        protected override void Init(object param)
        {
                transform.localPosition = new Vector3(0, 0, 0);

                // The parameter must be a boxed int; any other type throws InvalidCastException,
                // and null throws NullReferenceException.
                iGrade = (int)param;

                base.Init(param);
        }

        protected override void OnDestroy()
        {
                // Unloads the texture bundle before the base cleanup runs.
                AssetBundleLoader.UnloadAssetBundle("ui_4008_2.Texture");

                base.OnDestroy();
        }

        public static void Create(int iGrade)
        {
                // Passes the new grade as the popup parameter, which Init reads back into iGrade.
                PopupWnd.Create("DynamicPrefabs/WndMasterUpgrade", iGrade);
        }
}
