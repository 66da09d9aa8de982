/*
 * Runs the main town HUD. It keeps a static table, keyed by FUNC, that records which features are
 * unlocked and which button object each one uses. It shows or hides those buttons, lines them up
 * in rows, slides the button groups in and out, refreshes the resource labels and opens windows on
 * clicks. Awake stores the singleton, builds the table if it is empty and binds this instance's
 * buttons; Start wires the click handlers, fills the labels and runs AdjustLayout. Other code
 * changes the table through the static SetFunc, SyncFunc, UnlockFunc and UpdateLayout, and
 * SyncFunc unlocks features from function-open records that match a task id and grade.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 玩家主界面
/// </summary>
public class MainUI : MonoBehaviour 
{
    /// <summary>
    /// Values are grouped by hundreds: 1 to 20 are top-level buttons and each later block holds
    /// sub-features. The underscore entries are not in funcList, so they never get a table entry.
    /// The numeric values are compared with CMD_G_FunctionOpen.iType in SyncFunc and used as keys
    /// in PlayerData.MyData[20, ...].
    /// </summary>
    public enum FUNC
    {
        None                = 0,
        FirstCharge         = 1,
        VIPReward           = 2,
        Activity            = 3,
        Daily               = 4,
        Dungeon             = 5,
        Master              = 6,
        Bag                 = 7,
        Skill               = 8,
        Array               = 9,
        Clan                = 10,
        Mall                = 11,
        Setting             = 12,
        Chat                = 13,
        BuffList            = 14,
        Friend              = 15,
        TeamDuplicate       = 16,
        OnlineGift          = 17,
        LeaderBoard         = 18,
        ElmPower            = 19,
        LimitGift           = 20,

        _Bag                = 100,
        Talent              = 101,
        Rank                = 102,
        Enchant             = 103,
        Detail              = 104,

        _Equip              = 200,
        Smithing            = 201,
        Forge               = 202,
        Embed               = 203,
        Design              = 204,

        _Building           = 300,
        TotemImage          = 301,
        
        _Sign               = 400,
        SignIn              = 401,
        Active              = 402,

        _Role               = 500,
        Sage                = 501,
        ProfiteerModel      = 502,
        Saintess            = 503,
        Blacksmith          = 504,

        _Activity           = 600,
        TurnTable           = 601,
    }

    /// <summary>
    /// This is a value type, so SetFunc replaces the whole dictionary entry instead of editing it.
    /// go stays null for features with no main-screen button, and Visible is the unlock flag that
    /// GetFunc reads.
    /// </summary>
    public struct FuncInfo
    {
        public FUNC         func;
        public GameObject   go;
        public bool         Visible;

        public FuncInfo(FUNC f, GameObject g, bool b)
        {
            func    = f;
            go      = g;
            Visible = b;
        }
    }
    
	/// <summary>
	/// Part of goListUp, so it slides together with the top buttons when the bar is hidden or
	/// shown.
	/// </summary>
	public GameObject goPortrait;
	public GameObject goTask;			
	
	/// <summary>
	/// Awake clears the atlas so that the first UpdateDisplay call loads the portrait for the
	/// player's occupation.
	/// </summary>
	public UISprite spPortrait;
	
	//导航按钮
	public UIButton btnHide;
	public UIButton btnBuyStamina;
    public UIButton btnBuffList;
    public UIButton btnFirstCharge;
    public UIButton btnVIP;
    public UIButton btnActivity;
    public UIButton btnSetting;
    public UIButton btnLeaderBoard;
    public UIButton btnLimitGift;
	
	//功能按钮
	public UIButton btnBag;
	public UIButton btnSkill;//skill,
	public UIButton btnArray;//Array
	public UIButton btnClan;
    public UIButton btnFriend;
    public UIButton btnMall;
    public UIButton btnDungeon;
    public UIButton btnTeamDuplicate;
    public UIButton btnChat;
	
	//基本信息
	public UILabel m_lbGold;
	public UILabel m_lbDiamond;
	public UILabel m_lbWorker;
	public UILabel m_lbFood;
	public UILabel m_lbName;
	public UILabel m_lbVipGrade;
	public Number  m_numGrade;
	public UISlider	sldStamina;
	public UISlider sldExp;
	public UIImageButton btnCharge;
	public UISprite  spBRLine;

    public UIButton btnElmPower;

    /// <summary>
    /// Counts the hide or show tweens still running; OnBtnHide ignores clicks until it is back to
    /// zero.
    /// </summary>
    private int     nTween;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy only by the same instance; the static helpers do
	/// nothing while it is null.
	/// </summary>
	public  static 	MainUI  Singleton;
	
	/// <summary>
	/// When false, the groups are slid out and AlignFuncButton takes each row's origin from where
	/// its buttons currently are.
	/// </summary>
	private bool bBarVisible = true;

    //MAPPING

    private static readonly Dictionary<FUNC, string> dictFuncPrompt = new Dictionary<FUNC, string>()
    {
        {FUNC.Talent, "神器"},
        {FUNC.Rank, "称号"},
        {FUNC.Enchant, "附魔"},
        {FUNC.Detail, "详细"},
        {FUNC.Smithing, "铁匠铺－强化"},
        {FUNC.Forge, "铁匠铺－洗炼"},
        {FUNC.Embed, "铁匠铺－镶嵌"},
        {FUNC.Design, "铁匠铺－合成"},
    };

    //funcList只存没有依赖父级别的按钮
    private static readonly List<FUNC> funcList = new List<FUNC>()
    {
        FUNC.FirstCharge,
        FUNC.VIPReward,
        FUNC.Activity,
        FUNC.Daily,
        FUNC.Dungeon,
        FUNC.Bag,
        FUNC.Skill,
        FUNC.Array,
        FUNC.Clan,
        FUNC.Mall,
        FUNC.Setting,
        FUNC.Chat,
        FUNC.BuffList,
        FUNC.Friend,
        FUNC.TeamDuplicate,
        FUNC.OnlineGift,
        FUNC.LeaderBoard,
        FUNC.ElmPower,
        FUNC.LimitGift,

        //Bag
        FUNC.Talent,
        FUNC.Rank,
        FUNC.Enchant,
        FUNC.Detail,

        //Equip
        FUNC.Smithing,
        FUNC.Forge,
        FUNC.Embed,
        FUNC.Design,

        //Building
        FUNC.TotemImage,

        //Sign
        FUNC.SignIn,
        FUNC.Active,

        //Role
        FUNC.Sage,
        FUNC.ProfiteerModel,
        FUNC.Saintess,
        FUNC.Blacksmith,

        //Activity
        FUNC.TurnTable,
    };

    /// <summary>
    /// Static, so unlock flags outlive any one MainUI instance; its keys are exactly the entries of
    /// funcList.
    /// </summary>
    private static Dictionary<FUNC, FuncInfo> dictAllFunc = new Dictionary<FUNC, FuncInfo>();
    
    /// <summary>
    /// Each access builds a new list. These four groups are only used by Visible, where the
    /// direction of movement matters but the order does not.
    /// </summary>
    List<GameObject> goListUp   { get { return new List<GameObject>() { btnSetting.gameObject, btnActivity.gameObject, btnVIP.gameObject, btnFirstCharge.gameObject, goPortrait, btnLeaderBoard.gameObject, btnBuffList.gameObject, btnLimitGift.gameObject }; } }
    List<GameObject> goListDown { get { return new List<GameObject>() { btnClan.gameObject, btnArray.gameObject, btnSkill.gameObject, btnBag.gameObject, btnChat.gameObject, btnFriend.gameObject, btnElmPower.gameObject}; } }
    List<GameObject> goListRight{ get { return new List<GameObject>() { btnMall.gameObject, btnDungeon.gameObject, btnTeamDuplicate.gameObject }; } }
    List<GameObject> goListLeft { get { return new List<GameObject>() { goTask }; } }
    
    /// <summary>
    /// Order is layout order: the first entry sits at the row origin and each later active entry is
    /// placed further along the row's direction.
    /// </summary>
    List<GameObject> goTopRight2Left    { get { return new List<GameObject>() { btnSetting.gameObject, btnLeaderBoard.gameObject, btnActivity.gameObject, btnVIP.gameObject, btnFirstCharge.gameObject, btnLimitGift.gameObject }; } }
    List<GameObject> goBottomRight2Left { get { return new List<GameObject>() { btnElmPower.gameObject, btnFriend.gameObject, btnClan.gameObject, btnArray.gameObject, btnSkill.gameObject, btnBag.gameObject }; } }
    List<GameObject> goBottomRight2Up   { get { return new List<GameObject>() { btnMall.gameObject, btnDungeon.gameObject, btnTeamDuplicate.gameObject }; } }
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake ()
	{
		Singleton	=	this;
		// A null atlas is the signal UpdateDisplay uses to start loading the portrait atlas.
		spPortrait.atlas = null;

        // The static table is rebuilt only on first use, so unlock flags set earlier survive a new
        // instance.
        if (dictAllFunc.Count == 0)
        {
            InitLayout();
        }

        // Runs on every Awake because a new instance has new button objects; existing Visible
        // flags are kept.
        SyncFuncInfo();
	}
	
	#region MonoBehaviour Function
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () 
	{
		// Handlers are bound by method name as a string, so renaming one of these methods means
		// updating the string here too.
		GlobalMethod.RegistObjectMessage(btnClan.gameObject,		gameObject,		"OnButtonClan",			UIButtonMessage.Trigger.OnClick,	true);
		GlobalMethod.RegistObjectMessage(btnBuyStamina.gameObject,	gameObject,		"OnButtonBuyStamina",  	UIButtonMessage.Trigger.OnClick,	true);
		GlobalMethod.RegistObjectMessage(btnCharge.gameObject,		gameObject,		"OnButtonCharge",  		UIButtonMessage.Trigger.OnClick,	true);
		
		GlobalMethod.RegistObjectMessage(btnFirstCharge.gameObject, gameObject,		"ClickFirstCharge",  	UIButtonMessage.Trigger.OnClick,	true);
		GlobalMethod.RegistObjectMessage(btnLeaderBoard.gameObject, gameObject,		"OnButtonLeaderBoard",	UIButtonMessage.Trigger.OnClick,	true);
		GlobalMethod.RegistObjectMessage(btnVIP.gameObject, gameObject,				"OnButtonReward",		UIButtonMessage.Trigger.OnClick,	true);
        GlobalMethod.RegistObjectMessage(btnElmPower.gameObject, gameObject,        "OnButtonElmPower", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnLimitGift.gameObject, gameObject,       "OnButtonLimitGift", UIButtonMessage.Trigger.OnClick, true);
		
		G_ValueRange	 range;		range		=	new G_ValueRange();
		G_ValueRange	 range1;	range1		=	new G_ValueRange();
		
		// Range 29 sets the stamina recovery interval and range 30 sets the amount recovered, both
		// read through fMinVal.
		ScriptInfo.GetValueRange(29, ref range);
		ScriptInfo.GetValueRange(30, ref range1);
		
		// The interval is divided by 60 and shown as minutes; for example, an fMinVal of 360 is
		// shown as 6 minutes.
		sldStamina.GetComponentInChildren<TextObj>().text = "体力，用于副本消耗。\n每"+ range.fMinVal/60 + "分钟恢复" + range1.fMinVal + "点。";
		
		UpdateDisplay();
		// AdjustLayout's status checks read PlayerData.MyData, so layout is skipped until player
		// data exists.
		if (PlayerData.MyData != null)
		{
			AdjustLayout();	
		}
		
		TownMain.OnEnterTown();
	}
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	void Update () {
		
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
	{
		// Clears the singleton only if it still points here, so a newer instance that took over in
		// its Awake is left alone.
		if (Singleton == this)
		{
			Singleton = null;
		}
	}
	
	#endregion
	#region INTERFACE FUNCTION
	/// <summary>
	/// Binds the sixteen top-level buttons to their table entries and keeps their Visible flags.
	/// SetFunc indexes the table directly, so InitLayout must have filled it first.
	/// </summary>
	private void SyncFuncInfo()
    {
		SetFunc(FUNC.Activity, btnActivity.gameObject);			//活动界面
		SetFunc(FUNC.Array, btnArray.gameObject);				//魔阵界面
		SetFunc(FUNC.Bag, btnBag.gameObject);					//背包界面
		SetFunc(FUNC.Chat, btnChat.gameObject);					//聊天界面
		SetFunc(FUNC.Clan, btnClan.gameObject);					//战盟界面
		SetFunc(FUNC.Dungeon, btnDungeon.gameObject);			//副本界面
		SetFunc(FUNC.FirstCharge, btnFirstCharge.gameObject);	//首充界面
		SetFunc(FUNC.Mall, btnMall.gameObject);					//商城界面
		SetFunc(FUNC.Setting, btnSetting.gameObject);			//设置界面
		SetFunc(FUNC.Skill, btnSkill.gameObject);				//技能界面
		SetFunc(FUNC.VIPReward, btnVIP.gameObject);             //每日
        SetFunc(FUNC.BuffList, btnBuffList.gameObject);         //BUFF列表
        SetFunc(FUNC.Friend, btnFriend.gameObject);             //好友列表
        SetFunc(FUNC.TeamDuplicate, this.btnTeamDuplicate.gameObject);
        SetFunc(FUNC.ElmPower, btnElmPower.gameObject);			//精灵披风系统
        SetFunc(FUNC.LimitGift, btnLimitGift.gameObject);       //超值礼包
    }

    /// <summary>
    /// Aligns the func button.
    /// goList是相同方向的一组按钮对象
    /// </summary>
    /// <param name="goList">Go list.</param>
    /// <param name="direction">Direction.</param>
    /// <param name="Origin">Origin.</param>
    private void AlignFuncButton(List<GameObject> goList, GameObject go, Vector2 direction, Vector2 Origin)
    {
        // v adds up the lengths of the buttons already placed, measured along direction.
        Vector2 v = Vector2.zero;

        bool bFirstActive = true;
        foreach (GameObject activeGO in goList)
        {
            // The button being inserted is placed even if it is still inactive, so it has a slot
            // when it appears.
            if(activeGO.activeSelf || activeGO == go)
            {
                Transform tf = activeGO.transform;
                Vector3 vSize = activeGO.GetComponent<BoxCollider>().size;

                // With the bar hidden, the origin is taken from the first placed button's current
                // position minus half its size, so the row keeps its slid-out offset.
                if (!bBarVisible && bFirstActive)
                {
                    bFirstActive = false;
                    Origin = new Vector2(tf.localPosition.x - direction.x * vSize.x / 2, tf.localPosition.y - direction.y * vSize.y / 2);
                }

                // The button's centre is placed half its size past the running offset. With
                // direction (-1,0), origin (-5,-40) and 80-wide colliders, the first centre x is
                // -45 and the second is -125.
                tf.localPosition = new Vector3(Origin.x + v.x + direction.x * vSize.x / 2, Origin.y + v.y + direction.y * vSize.y / 2, 0);

                // The inserted button does not move the offset forward, so the buttons after it
                // land where they would be without it; InsertNewFuncButton then slides them aside.
                if (activeGO != go)
                {
                    v += new Vector2(direction.x * vSize.x, direction.y * vSize.y);
                }
            }
        }
    }

    /// <summary>
    /// If go is in the list, every active button after it is tweened over one second by go's own
    /// collider size along direction. This opens a gap for the new button. If go is not in the
    /// list, nothing moves.
    /// </summary>
    private void InsertNewFuncButton(List<GameObject> goList, GameObject go, Vector2 direction)
    {
        if (goList.Contains(go))
        {
            bool         bTween = false;
            foreach (GameObject goCmp in goList)
            {
                if (goCmp == go)
                {
                    bTween = true;
                }
                else if(bTween && goCmp.activeInHierarchy)
                {
                    BoxCollider box = go.GetComponent<BoxCollider>();
                    Vector3     v = goCmp.transform.localPosition;

                    TweenPosition tween = TweenPosition.Begin(goCmp, 1, v + new Vector3(box.size.x * direction.x, box.size.y * direction.y, 0));
                    // When each tween finishes, the full layout is rebuilt and the tween component
                    // is removed.
                    tween.onFinished = this.OnAdjustTweenFinished;
                }
            }
        }
    }
	
	/// <summary>
	/// Leaving go as null does a full relayout. Passing a button animates its insertion, and that
	/// button's active state is left to the caller.
	/// </summary>
	private void AdjustLayout(GameObject go = null)
	{
        // These calls run first because they update Visible flags for FirstCharge, VIPReward and
        // LimitGift that the loop below reads through GetFunc. The other three only set button tip
        // text.
        CalcBagStatus();
        CalcClanStatus();
        CalcFriendStatus();
        CalcFirstChargeStatus();
        CalcRewardsStatus();
        CalcLimitGiftStatus();
		//set func
		foreach(FuncInfo info in dictAllFunc.Values)
		{
			if (info.go != null)
			{
                // The inserted button is skipped so that the caller controls when it appears.
                if (info.go != go) info.go.SetActive(GetFunc(info.func));

                // The buff button ignores its unlock flag: it is shown only while store 6 has
                // entries.
                if (info.go == btnBuffList.gameObject)
                {
                    var buffDict = PlayerData.MyData.GetDict(6);

                    if (buffDict != null && buffDict.Count > 0)
                    {
                        btnBuffList.gameObject.SetActive(true);

                        foreach (CMD_G_BuffData buffData in buffDict.Values)
                        {
                            var buff = info.go.transform.Find("Icon");
                            if (buff)
                            {
                                // The icon comes from the first buff's item base data.
                                buff.GetComponent<UISprite>().spriteName = Item.GetBase(buffData.iID).szIcon.Bytes2String();
                            }
                            break;
                        }
                    }
                    else
                    {
                        btnBuffList.gameObject.SetActive(false);
                    }
				}
			}
		}

        // Each group is first snapped into place and then, if an insertion is happening, its
        // following buttons are tweened aside.
        List<GameObject> goList = goTopRight2Left;
        AlignFuncButton(goList, go, new Vector2(-1, 0), new Vector2(-5, -40));
        InsertNewFuncButton(goList, go, new Vector2(-1, 0));

        goList = goBottomRight2Left;
        AlignFuncButton(goList, go, new Vector2(-1, 0), new Vector2(-10 - btnHide.GetComponent<BoxCollider>().size.x, 55));
        InsertNewFuncButton(goList, go, new Vector2(-1, 0));

        // The separator under the bottom row is only rescaled on a full relayout. Its x scale
        // starts at 115 and grows by each active button's width; two active 80-wide buttons give
        // 275.
        if (!go)
        {
            Vector3 vSpr = new Vector3(115, 24, 1);
            foreach (GameObject goLine in goList)
            {
                if (goLine.activeInHierarchy)
                {
                    BoxCollider box = goLine.GetComponent<BoxCollider>();
                    if (box)
                    {
                        vSpr.x += box.size.x;
                    }
                }
            }
            TweenScale.Begin(spBRLine.gameObject, 1, vSpr);
        }

        goList = goBottomRight2Up;
        // The right-side buttons stack upward, starting 40 units above the hide button.
        AlignFuncButton(goList, go, new Vector2( 0, 1), new Vector2(-40, btnHide.GetComponent<BoxCollider>().size.y+40));
        InsertNewFuncButton(goList, go, new Vector2(0, 1));
        
	}

    /// <summary>
    /// Runs once for each finished insertion tween, so several tweens lead to several full
    /// relayouts.
    /// </summary>
    void OnAdjustTweenFinished(UITweener tween)
    {
        AdjustLayout();
        Destroy(tween);
    }

	#region HIDE MAINUI FUNCTIONS
	void OnTweenFinish(UITweener tween)
	{
		// Colliders are turned back on only while the bar is visible, so buttons that are slid out
		// stay unclickable.
		Collider colliderTmp	=	tween.GetComponent<Collider>();
		if (bBarVisible && colliderTmp != null)
		{
			colliderTmp.enabled	=	true;
		}
		nTween--;
	}
	
	void OnBtnHide()
	{
		// Clicks are ignored while slide tweens are running or while a guide arrow is shown, which
		// keeps nTween and the button positions consistent.
		if(nTween == 0 && GuideArrow.mArrow == null)
		{
			bBarVisible = !bBarVisible;
			
			Visible(bBarVisible);
            
            if (!bBarVisible)
            {
                ActivityButtonList.ForcusHideButtons();
            }
		}
	}
	
	/// <summary>
	/// Moves every button in the list by 80 times sign. Active buttons are tweened with their
	/// colliders turned off and are counted in nTween. Inactive ones jump straight to the new
	/// position so they stay in step if they are shown later.
	/// </summary>
	void TweenFuncButton(List<GameObject> list, Vector3 sign, float tweenDura)
	{
		// dura is zero, so every tween in the group gets the same duration and there is no
		// stagger.
		float dura	=	0f;
		int nCount	=	0;
		foreach(GameObject goTmp in list)
		{
			Transform tf	=	goTmp.transform;
			Vector3	temp	=	new Vector3(sign.x * 80f, sign.y * 80f, 0);
			if(goTmp.activeInHierarchy)
			{
				TweenPosition tween = TweenPosition.Begin(goTmp,tweenDura + (nCount++) * dura, tf.localPosition + temp);
				tween.onFinished	=	this.OnTweenFinish;
				
				Collider colliderTmp	=	tween.GetComponent<Collider>();
				if (colliderTmp != null)
				{
					colliderTmp.enabled	=	false;
				}
				nTween++;
			}
			else
			{
				tf.localPosition	+=	temp;
			}
		}
	}
	
	/// <summary>
	/// temp is ±1.5, so each group moves 120 units. When showing, the top group moves down, the
	/// bottom group up, the right group left and the left group right. Hiding moves them the
	/// opposite way.
	/// </summary>
	void Visible(bool bVisible, float dura = 0.5f)
	{
		float durtmp		=	dura;  //0.5~0.8可调
		//敞开
		float	temp		=	bVisible ? 1.5f : -1.5f;	//敞开值 可调
		
		TweenFuncButton(goListUp, new Vector3(0,-temp,0), durtmp);
		TweenFuncButton(goListDown, new Vector3(0,temp,0), durtmp);
		TweenFuncButton(goListRight, new Vector3(-temp,0,0), durtmp);
		TweenFuncButton(goListLeft, new Vector3(temp, 0, 0), durtmp);
	}
	#endregion
	#region BUTTON FUNCTION
	/// <summary>
	/// The window name is the button object's name with its first nine characters, the length of
	/// "Button - ", replaced by "Wnd". For example, "Button - Bag" becomes "WndBag". Names shorter
	/// than nine characters make Remove throw.
	/// </summary>
	void OnButtonPrefabWindow(GameObject go)
	{
		string path = "Wnd"+go.name.Remove(0, "Button - ".Length);
		MasterWnd.Create(path);
	}
	
	private void OpenMasterWnd(string path)
	{
		MasterWnd.CreateNew(path);
	}

    private void ShowOverview()
    {
        MasterWnd.Create("WndTalent");	
    }
	
	/// <summary>
	/// 刷新界面信息(金币,魔法石,工人)
	/// </summary>
	public void UpdateDisplay()
	{
		// Returns early until MasterData reports ready, because every field below reads player
		// data.
		if(!MasterData.IsReady)
		{
			return;
		}
		
		CMD_G_MasterData masterData		=	PlayerData.MyData.GetData<CMD_G_MasterData>(1);
		G_ValueRange range                  =   new G_ValueRange();

		ScriptInfo.GetValueRange(28, ref range);

		// Stamina is shown as a fraction of range 28's maximum, so 60 out of 120 gives 0.5; a
		// maximum of zero or less shows an empty bar.
		if (range.fMaxVal > 0)
		{
			sldStamina.sliderValue = masterData.iStamina / range.fMaxVal;
		}
		else
		{
			sldStamina.sliderValue = 0;
		}

		sldStamina.GetComponentInChildren<UILabel>().text= masterData.iStamina.ToString() + "/" + (int)range.fMaxVal;
		
		G_MasterExperience GME;
		GME	=	new G_MasterExperience();
		// Experience is read from the entry for the next grade up from the current one.
		ScriptInfo.GetMasterExperience(TownMain.MasterInfo.iGrade + 1, ref GME);

        if (GME.iMaxExp != 0)
        {
            sldExp.sliderValue = (float)TownMain.MasterInfo.iGradeXp / -GME.iMaxExp;
        }
        else
        {
            sldExp.sliderValue = 0;
        }

        // Each label is optional on the prefab, so a missing reference just skips that field.
        if (m_numGrade != null)
		{ 
			m_numGrade.SetValue(masterData.iGrade.ToString());
		}
		if (m_lbWorker != null)
		{ 
			m_lbWorker.text	=	masterData.iWorker + "/" + masterData.iMaxWorker;
		}
				
		if (m_lbDiamond != null)
		{ 
			m_lbDiamond.text =  GlobalMethod.FormatValue(masterData.iDiamond);
		}
		if (m_lbGold != null)
		{ 
			m_lbGold.text	=	GlobalMethod.FormatValue(masterData.iGold);
		}
		if (m_lbFood != null)
		{ 
			m_lbFood.text	=	GlobalMethod.FormatValue(masterData.iFood);
		}

        if (m_lbName != null)
        {
            m_lbName.text = TownMain.MasterName;
        }
		
		if (m_lbVipGrade)
		{
			m_lbVipGrade.text	=	"VIP" + VIPData.GetGrade();
		}
		
		if (spPortrait.atlas == null)
		{
			// An occupation of 0 leaves the portrait unloaded, and the atlas stays null so a later
			// call tries again. The atlas path ends with the occupation number, and the callback
			// resizes the sprite to pixel-perfect.
			if (TownMain.MasterInfo.iOccupation != 0)
			{
                spPortrait.spriteName = null;
				AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + TownMain.MasterInfo.iOccupation, spPortrait, (atlas, sp) => { sp.MakePixelPerfect(); });
            }
		}
	}
	/// <summary>
	/// 体力获取信息
	/// </summary>	
	void OnButtonBuyStamina()
	{
		CMD_G_DailyQuestData dailyData	=	PlayerData.MyData.GetData<CMD_G_DailyQuestData>(12, 100L);
		G_ValueRange			range		=	new G_ValueRange();
		
		ScriptInfo.GetValueRange(802, ref range);
		// The price grows with the purchase count: it is (iCurrent + 1) × fMinVal of range 802, so
		// 2 earlier purchases at 10 gives 30.
		int			nPrice		=	(int)(dailyData.iCurrent * range.fMinVal + range.fMinVal);

		// The same range variable is reused for range 804, which supplies the stamina amount shown
		// in the prompt.
		ScriptInfo.GetValueRange(804, ref range);
		
		// On confirm, the message box sends "SendBuyStamina" to MasterMessage with nPrice as its
		// argument.
		MessageBox.Show(MessageBox.MB.CONFIRM, "购买体力\0" + "是否花费" + (-nPrice) + "个钻石购买" + range.fMinVal + "点体力？", MasterMessage.Instance.gameObject, "SendBuyStamina", nPrice);
	}
	
	void OnButtonCharge()
	{
		MasterWnd.CreateNew("WndCharge");
	}
	
	void ClickFirstCharge()
	{
        // If no first-charge activity is running, a toast is shown and no panel is opened.
        ActivitiesData activeData = ActivitiesData.GetCurDataByType(ENUM_Activities_Type.First_Recharging);

        if (activeData == null)
        {
            Toast.Show("亲，首充礼包活动已经结束啦", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

		FirstChargePanel.Create();
	}

    void ClickActivity()
    {
        if (ActivitiesData.HasActivity())
        {
            ActivitiesMainPanel.Create();
        }
        else
        {
            Toast.Show("暂时没有活动", null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    void OnButtonClan()
    {
        if (ClanData.MyData != null)
        {
            // Members of a clan get the clan info window; players without a clan get the recruit
            // window, with WndClanList stored as the window to go back to.
            MasterWnd.Create("WndClanInfo");
        }
        else
        {
            MasterWnd.Create("WndClanRecruit");
            MasterWnd.lastWindow = "WndClanList";
        }

    }
	
	void OnButtonLeaderBoard()
	{
		MasterWnd.CreateNew("Leaderboard/WndLeaderboard");
	}
	
	void OnButtonReward()
	{
        // Checks in priority order: a VIP gift, then a rank reward while Rank is unlocked and
        // record 99 is unfinished (iFinish 0 or iCurrent below iFinish), then a pushed present,
        // and otherwise a toast. CalcRewardsStatus uses similar conditions to decide whether the
        // button glows.
        CMD_G_DailyQuestData data   = PlayerData.MyData.GetData<CMD_G_DailyQuestData>(12, 99L);

        if (VIPData.IsVIP() && VIPData.GetGiftID() != 0)
        {
            MasterWnd.CreateNew("WndRewardVIP");
        }
        else
        {
            if (GetFunc(FUNC.Rank) && ((data.iFinish == 0) || (data.iCurrent < data.iFinish)))
            {
                MasterWnd.CreateNew("WndRewardRank");
            }
            else if (ActivitiesData.hasPresent())
            {
                MasterWnd.CreateNew("WndRewardPush");
            }
            else
            {
                Toast.Show("现在没有可领取的奖励", null, "DynamicPrefabs/UIToast/Toast");
            }
        }
        
	}

    void OnButtonElmPower()
    {
        MasterWnd.CreateNew("WndElmPower");
    }

    void OnButtonLimitGift()
    {
        BuyGiftBagPanel.Create(ENUM_Activities_Type.Limited_Gift);
    }
    #endregion
    #endregion
    #region FUNCTION
	/// <summary>
	/// Adds the glow animation only if none exists and removes it when turned off, so repeated
	/// calls never stack effects.
	/// </summary>
	void SetButtonEffect(GameObject go, bool bEffect)
	{
		UISpriteAnimationEx spriteEx = go.GetComponentInChildren<UISpriteAnimationEx>();
		if(bEffect)
		{
			if (!spriteEx)
			{
				go.CreateEffectAnimation("DynamicPrefabs/UIEffects/ui_5026", "5026_", false, 1f);
			}
		}
		else if(spriteEx)
		{
			Destroy(spriteEx.gameObject);
		}
	}
	
	void CalcBagStatus()
	{
		// The tip depends on free slots in bag 100: more than 4 shows blank, 1 to 4 shows "!", and
		// none shows "full". For example, 3 free slots gives "!".
		UIMainButton btn    = btnBag as UIMainButton;
		int          nEmpty	= MasterItem.CalcEmptySlot(100);
		
        if(nEmpty > 4)
        {
            btn.Tip = " ";
        }
        else if(nEmpty > 0)
        {
            btn.Tip =  "!";
        }
        else
        {
            btn.Tip =  "full";
        }
	}
	
	void CalcFriendStatus()
	{
		UIMainButton btn	= btnFriend as UIMainButton;
		
		int nRequest        = SocialData.mFriendsRequest.Count;
		
		// A single space is used as the empty tip, and otherwise the number of pending friend
		// requests is shown.
		btn.Tip			    = nRequest == 0 ? " " : nRequest.ToString();
	}
	
	void CalcClanStatus()
	{
        UIMainButton btn    = btnClan as UIMainButton;

        // A clan leader sees the count in their clan's store 9; other clan members see nothing;
        // players without a clan see the count in global store 5.
        Dictionary<long, ValueType> dict = null;

        if (ClanData.MyData != null)
        {
            if (ClanData.MyData.IsClanLeader((uint)PlayerInfo.m_dwGameID))
            {
                dict = ClanData.MyData.GetDict(9);
            }
        }
        else
        {
            dict = ClanData.GlobalData.GetDict(5);
        }

        int nCount          = dict == null ? 0 : dict.Count;

        btn.Tip             = nCount == 0 ? " " : nCount.ToString();

	}
	
	void CalcFirstChargeStatus()
	{
		// The button glows and is unlocked only while the first-charge activity is uncomplete or
		// completed; any other state, or no activity, hides it.
		bool	isUnComplete	=	false;
		ActivitiesData	data	=	ActivitiesData.GetCurDataByType(ENUM_Activities_Type.First_Recharging);
		if(data != null)
		{
			switch((ENUM_ActiveStatus)data.GetCompeleteState())
			{
			case ENUM_ActiveStatus.ACTIVE_UNCOMPLETE:
			case ENUM_ActiveStatus.ACTIVE_COMPLETED:
				isUnComplete	=	true;
				break;
			default:
				break;
			}
		}
		SetButtonEffect(btnFirstCharge.gameObject, isUnComplete);
		
		MainUI.SetFunc(FUNC.FirstCharge, isUnComplete);
	}
	
	void CalcRewardsStatus()
	{
		bool	bHas		=	false;
        var data = PlayerData.MyData.GetData<CMD_G_DailyQuestData>(12, 99L);
		// The reward button glows if any gift id is set, if a rank reward is pending, or if a
		// present is waiting; the result also sets the VIPReward unlock flag.
		if( (VIPData.GetGiftID() != 0) || (GetFunc(FUNC.Rank) && ((data.iFinish == 0) || (data.iCurrent < data.iFinish)) || ActivitiesData.hasPresent()))
		{
			bHas	=	true;
		}
		
		SetButtonEffect(btnVIP.gameObject, bHas);
		
		MainUI.SetFunc(FUNC.VIPReward, bHas);
	}

    void CalcLimitGiftStatus()
    {
        // The limit gift is shown only when its activity reports completed; if there is no
        // activity, it is hidden.
        bool bHas = false;
        ActivitiesData data = ActivitiesData.GetCurDataByType(ENUM_Activities_Type.Limited_Gift);
        if (data != null)
        {
            ENUM_ActiveStatus status = (ENUM_ActiveStatus)data.GetCompeleteState();
            if (status == ENUM_ActiveStatus.ACTIVE_COMPLETED)
                bHas = true;
            else
                bHas = false;
        }
        SetButtonEffect(btnLimitGift.gameObject, bHas);

        MainUI.SetFunc(FUNC.LimitGift, bHas);
    }

	/// <summary>
	/// 计算活动情况，有奖励可领就返回真
	/// </summary>
	/// <returns><c>true</c>, 
	/// if daily status was calced, <c>false</c> otherwise.</returns>
	public bool CalcDailyStatus()
	{
		// Returns true if the daily login reward is unclaimed (bReward 0). Otherwise it returns
		// true if any of the first iLevel activity reward flags is still 0.
		CMD_G_DailyLogin 	mLoginData	=	PlayerData.MyData.GetData<CMD_G_DailyLogin>(10);
		CMD_G_ActiveData 	mActData	=	PlayerData.MyData.GetData<CMD_G_ActiveData>(11);
		
		bool isFound = false;
		if(mLoginData.bReward == 0)
		{
			isFound = true;
		}
		if(!isFound)
		{
			for(int i = 0; i < mActData.iLevel; i++)
			{
				if(mActData.bReward[i] == 0)
				{
					isFound = true;
					break;
				}
			}
		}
		return isFound;
	}
    
    
	#region 用脚本非面板改变界面
    /// <summary>
    /// Does nothing until an instance exists and login has succeeded; go is passed through for the
    /// insertion animation.
    /// </summary>
    public static void UpdateLayout(GameObject go = null)
	{
        if (Singleton && EnterGame.LoginSuc)
            Singleton.AdjustLayout(go);
	}
	
	/// <summary>
	/// ProfiteerModel opens its window instead. Any other feature first brings the bar back with a
	/// quick 0.1-second slide and then shows an unlock toast on its button, so the feature is
	/// expected to have a bound button.
	/// </summary>
	public static void UnlockFunc(FUNC func)
    {
        if (Singleton)
        {
            if (func == FUNC.ProfiteerModel)
            {
                MasterWnd.CreateNew("WndBlack");
            }
            else
            {
                if (!Singleton.bBarVisible)
                {
                    Singleton.bBarVisible = !Singleton.bBarVisible;
                    Singleton.Visible(Singleton.bBarVisible, 0.1f);
                }
                
                Toast.FuncUnlock(dictAllFunc[func].go.GetComponent<UIButton>());
            }
        }
	}
    
    /// <summary>
    /// Resets every funcList entry to unlocked with no button, then rebinds the live instance's
    /// buttons if there is one.
    /// </summary>
    public static void InitLayout()
	{
        dictAllFunc.Clear();
		foreach(FUNC f in funcList)
		{
			dictAllFunc.Add(f, new FuncInfo(f, null, true));
		}

        if(Singleton) Singleton.SyncFuncInfo();
	}

    /// <summary>
    /// Keeps the current Visible flag; the key must already exist, or the dictionary indexer
    /// throws.
    /// </summary>
    public static void SetFunc(FUNC f, GameObject go)
	{
		dictAllFunc[f] = new FuncInfo(f, go, dictAllFunc[f].Visible);
	}
	
	/// <summary>
	/// Setting a flag to true also writes null to the entry for this feature's number in store 20,
	/// the store SyncFunc reads. Unknown keys are logged as errors unless the key is None.
	/// </summary>
	public static void SetFunc(FUNC f, bool b)
	{
		if (dictAllFunc.ContainsKey(f))
		{
		    Debug.Log("Set: " + f + " " + b);
            dictAllFunc[f] = new FuncInfo(f, dictAllFunc[f].go, b);

            if (b)
                PlayerData.MyData[20, (long)f] = null;
		}
		else
		{
            if (f != FUNC.None)
                Debug.LogError("No this func: " + f);
		}
	}
	
	/// <summary>
	/// When GlobalMethod.bLockFunc is off, every feature counts as unlocked; otherwise the feature
	/// needs a table entry with Visible set.
	/// </summary>
	public static bool GetFunc(FUNC f)
	{
		return !GlobalMethod.bLockFunc || (dictAllFunc.ContainsKey(f) && dictAllFunc[f].Visible);
	}

	/// <summary>
	/// 根据主线任务解锁功能界面
	/// </summary>
	/// <param name="iTaskID">I task I.</param>
	public static void SyncFunc(int iTaskID)
	{
		int iGrade	=	TownMain.GetMasterInfo().iGrade ;

		// The records are copied first because SetFunc writes into this same store 20 inside the
		// loop, and changing a Dictionary while enumerating it throws.
		var dict					=	PlayerData.MyData.GetDict(20);

		List<CMD_G_FunctionOpen>	list	=	new List<CMD_G_FunctionOpen>();
		
		foreach(CMD_G_FunctionOpen item in dict.Values)
		{
			list.Add(item);
		}
		
		foreach(CMD_G_FunctionOpen item in list)
		{
			// A record unlocks its feature only when its task id matches and the player's grade
			// has reached the record's grade.
			if(item.iGrade <= iGrade && item.iTaskID == iTaskID)
			{
				SetFunc((FUNC)item.iType, true);

                string str;

                // A text prompt is shown only for the bag and blacksmith sub-features listed in
                // dictFuncPrompt.
                if (dictFuncPrompt.TryGetValue((FUNC)item.iType, out str))
                {
                    ToastSingle.Show("开启了[00FF00]"+str+"[-]功能", false);
                }

                // Role unlocks also spawn their town NPC, and TotemImage starts its guide.
                if (item.iType == (int)FUNC.Sage)
                    NPCRole.Born("Sage");
                else if (item.iType == (int)FUNC.Saintess)
                    NPCRole.Born("Saintess");
                else if (item.iType == (int)FUNC.Blacksmith)
                    NPCRole.Born("Blacksmith");
                else if (item.iType == (int)FUNC.ProfiteerModel)
                    NPCRole.Born("ProfiteerModel");
                else if (item.iType == (int)FUNC.TotemImage)
                    GuideConfig.GuideTotemImage();

                Debug.Log("Func Unlock: " + (FUNC)item.iType);
			}
		}
	}
	#endregion
	#endregion
}
