/*
 * Shows a column of clickable reminder prompts in the town UI, one per caption, and each prompt
 * counts the pending items it stands for. Callers use the Prompt* methods, which load an icon
 * atlas asynchronously and then call Show. Show either builds a prompt from a prefab or, if a
 * prompt with that caption is live, adds the item to that prompt's list. A static lock and queue
 * keep one prefab load in flight at a time, and live prompts drain the queue from Update. Clicking
 * runs the caption's guide delegate for the first item. A prompt fades out and is destroyed when
 * its list empties or it is dismissed, and the rest are restacked.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GuidePrompt : MonoBehaviour {
	public UISlicedSprite spBgTip;
	public UILabel lbTip;
	public UISprite spIcon;
	/// <summary>
	/// Captions double as keys in dictPrompts, so every Show with the same caption merges into one
	/// on-screen entry. RefreshPrompt and RemovePrompt take these constants as their type.
	/// </summary>
	public const string CaptionLearnTalent = "激活神器";
	public const string CaptionUpgradeRank = "新称号";
	public const string CaptionHarvest = "收获了!";
	public const string CaptionBuildingEvent = "建筑事件";
	public const string CaptionChestEvent = "宝箱事件";
	public const string CaptionWorkerEvent = "工人事件";
	public const string CaptionFightEvent = "战斗事件";
	public const string CaptionNewArmy = "新士兵!";
	public const string CaptionNewSkill = "新技能!";
	public const string CaptionNewEquip = "新装备！";
	public const string CaptionSpotEvent = "资源战报";
	public const string CaptionSpotActivity = "矿点爆发";
	public const string CaptionChestGifts = "成长礼包";
	public const string CaptionTowerFight = "幻境战报";
	public const string CaptionFightWin = "连胜战报";
	public const string CaptionBossBuff = "神明影响";
	public const string CaptionBossWnd = "众神之战";

	/// <summary>
	/// Width and Height set the stacking layout in Arrange, and icoWidth is the width the icon is
	/// scaled to in Start.
	/// </summary>
	const float Width = 150f;
	const float Height = 70f;
	const float icoWidth = 35f;
	const float icoHeight = 35f;
	/// <summary>
	/// Fade timings are in seconds. With stayDura at 0, OnShowFinished starts no stay tween, so a
	/// prompt stays visible until it is clicked, emptied or removed.
	/// </summary>
	static float showDura = 0.2f;
	static float stayDura = 0f;
	static float hideDura = 0.2f;
	
	private GuideConfig.GuideDelegate gotoGuide;
	private TweenAlpha tweenAlpha;
	/// <summary>
	/// Update copies the icon tween's alpha to each of these, so the whole prompt fades together.
	/// </summary>
	private UIWidget[] widgets;
	private string tip;
	/// <summary>
	/// Items this prompt stands for, such as building IDs, Treasure or Worker objects. The first
	/// item is passed to gotoGuide on click, and the count is shown in the label.
	/// </summary>
	private List<object> listParam = new List<object>();

	/// <summary>
	/// PromptChestGifts checks these item IDs in this order.
	/// </summary>
	public static List<int> listGifts = new List<int>() { 18051,18052,18053,18054,18055 };
	/// <summary>
	/// Holds Show requests made while lockQueue is set, that is while a prefab load started by
	/// Instance has not yet returned.
	/// </summary>
	static Queue<Params> quePrompts = new Queue<Params>();
	static bool lockQueue = false;
	/// <summary>
	/// An entry is added when the prefab is ready and removed when the fade-out starts, so a Show
	/// during a fade-out builds a new prompt.
	/// </summary>
	static Dictionary<string,GuidePrompt> dictPrompts = new Dictionary<string, GuidePrompt>();
	/// <summary>
	/// Instance finds this lazily by object name. Prompts are created under it, and RemoveAll
	/// destroys its GuidePrompt children.
	/// </summary>
	public static UIPanel PromptPanel;

	/// <summary>
	/// Holds the arguments of one Show call, so the request can wait in quePrompts and be built
	/// later.
	/// </summary>
	class Params
	{
		private string tip;
		private UIAtlas atlas;
		private string sprite;
		private GuideConfig.GuideDelegate onGuide;
		private object pm;
		private bool hasEffect;

		public Params( string tip,UIAtlas atlas,string sprite,GuideConfig.GuideDelegate onGuide,object pm,bool hasEffect )
		{
			this.tip = tip;
			this.atlas = atlas;
			this.sprite = sprite;
			this.onGuide = onGuide;
			this.pm = pm;
			this.hasEffect = hasEffect;
		}

		/// <summary>
		/// Does nothing outside the town scene. It either merges into a live prompt with the same
		/// caption or loads the prefab, holding lockQueue until the load callback has registered
		/// the new prompt.
		/// </summary>
		public void Instance()
		{
			if(Loading.NextLevelName != "Town" ) return;

			if(PromptPanel == null)
			{
				GameObject go = GameObject.Find("PROMPTLIST");
				if(go) PromptPanel = go.GetComponent<UIPanel>();
			}

			// The load callback runs later and reads these locals.
			string strTip = tip;
			string spriteName = sprite;
			GuideConfig.GuideDelegate delegateFunc = onGuide;
			object param = pm;
			bool bEffect = hasEffect;

			if( PromptPanel != null )
			{
				GuidePrompt gp;
				if( dictPrompts.TryGetValue(strTip,out gp) ) 
					gp.InsertParam(param);
				else
				{
					// Set before the load so that further Show calls queue instead of starting a
					// second load. A queued request with the same caption later finds this prompt
					// in dictPrompts and merges, so the Add below does not meet that key twice.
					lockQueue = true;
					AssetBundleLoader.AddChild( PromptPanel.gameObject,
				                           "DynamicPrefabs/WindowPrefab/GuidePrompt",
				                           null,
				                           delegate(GameObject go) {
						GuidePrompt compGp = go.GetComponent<GuidePrompt>();
						compGp.tip = strTip;
						compGp.gotoGuide = delegateFunc;
						compGp.InsertParam( param );

						if(atlas != null) compGp.spIcon.atlas = atlas;
						compGp.spIcon.spriteName = spriteName;
						compGp.widgets = compGp.GetComponentsInChildren<UIWidget>();
						// Widgets start fully transparent. Start's alpha tween, copied each frame
						// by Update, fades them in.
						foreach(UIWidget w in compGp.widgets) w.alpha = 0;
						dictPrompts.Add(strTip,compGp);

						// In this file the NewArmy, NewEquip and ChestGifts prompts pass
						// hasEffect. Those prompts get an effect animation placed 45 units below
						// the prompt.
						if(bEffect)
							GlobalMethod.CreateEffectAnimation(compGp.gameObject,
							                                   "DynamicPrefabs/UIEffects/ui_5028",
							                                   "5028_",
							                                   new Vector3(0,-45,0),
							                                   10,
							                                   false,
							                                   1f);

						// The lock is released only here, and the next queued request is taken in
						// a later Update.
						lockQueue = false;
					});
				}
			}
		}
	}

	/// <summary>
	/// Sizes the icon to icoWidth and starts the fade-in on the icon. It then restacks all prompts,
	/// including this one, which is already in dictPrompts.
	/// </summary>
	void Start()
	{
		spIcon.MakePixelPerfect();
		GlobalMethod.ScaleSprite(spIcon,icoWidth,0);
		tweenAlpha = TweenAlpha.Begin(spIcon.gameObject,showDura,1);
		tweenAlpha.onFinished = OnShowFinished;
		Arrange();
	}

	/// <summary>
	/// Each live prompt takes at most one queued request per frame, and only when no load is
	/// pending. With several live prompts, more than one request can be taken in a frame if they
	/// merge.
	/// </summary>
	void Update()
	{
		foreach(UIWidget w in widgets) {
			w.alpha = tweenAlpha.alpha;
		}
		if(!lockQueue && quePrompts.Count > 0) {
			quePrompts.Dequeue().Instance();
		}
	}

	/// <summary>
	/// With a delegate and a pending item, this closes the open master, base and social windows,
	/// runs the guide for the first item and drops it. Dropping the last item hides the prompt.
	/// Otherwise the click just dismisses the prompt.
	/// </summary>
	void OnClick()
	{
		if( gotoGuide != null && listParam.Count > 0 )
		{
			if(MasterWnd.Wnd) MasterWnd.Wnd.OnButtonExit(null);
			if(WndBase.wnd) WndBase.wnd.OnButtonExit(null);
			SocialWnd.Destroy();

			gotoGuide(listParam[0],true);
			RemoveParam(listParam[0]);
		} else 
			OnStayFinished(null);
	}

	void OnShowFinished(UITweener tween)
	{
		if(stayDura > 0) {
			tweenAlpha = TweenAlpha.Begin(spIcon.gameObject,stayDura,1);
			tweenAlpha.onFinished = OnStayFinished;
		}
	}

	/// <summary>
	/// The dictionary entry is removed first, so Arrange no longer counts this prompt and a new
	/// Show with this caption builds a fresh prompt. The prompt then fades out over hideDura.
	/// </summary>
	void OnStayFinished(UITweener tween)
	{
		dictPrompts.Remove(tip);

		tweenAlpha = TweenAlpha.Begin(spIcon.gameObject,hideDura,0);
		tweenAlpha.onFinished = OnHideFinished;
	}

	/// <summary>
	/// Restacks the remaining prompts. Destroy takes effect at the end of the frame, but this
	/// prompt is already out of dictPrompts.
	/// </summary>
	void OnHideFinished(UITweener tween)
	{
		Destroy(gameObject);

		Arrange();
	}

	/// <summary>
	/// An item already in the list is ignored, so repeated checks for the same building or event do
	/// not raise the count. The label shows the count in one color, then the caption in another.
	/// </summary>
	void InsertParam(object param)
	{
		if( !listParam.Contains(param) )
		{
			listParam.Add(param);
			lbTip.text = "[ffdd24]" + listParam.Count + "[-]  [fff2c5]" + tip + "[-]";
		}
	}

	/// <summary>
	/// The label only changes when the item was present. However, the prompt starts hiding whenever
	/// the list is empty afterwards, even if nothing was removed.
	/// </summary>
	void RemoveParam(object param)
	{
		if( listParam.Remove(param) ) {
			lbTip.text = "[ffdd24]" + listParam.Count + "[-]  [fff2c5]" + tip + "[-]";
		}

		if(listParam.Count == 0) OnStayFinished(tweenAlpha);
	}

	/// <summary>
	/// Stacks prompts down one column in dictionary enumeration order. x is -80 + (-1)*150/2 = -155
	/// for every prompt, and y is 180 - index*70. So the first prompt sits at (-155,180), the
	/// second at (-155,110) and the third at (-155,40), each moved there over 0.5 seconds.
	/// </summary>
	static void Arrange()
	{
		Vector2 a = new Vector2(-80,180),
			b = new Vector2(-1,1);
		int index = 0;
		foreach(GuidePrompt go in dictPrompts.Values ) {
			Vector3 v = new Vector3(a.x+b.x*Width/2, a.y+b.y*index*Height, -1);
			TweenPosition.Begin(go.gameObject,0.5f,v);
			index ++;
		}
	}

	/// <summary>
	/// strTip is the caption and merge key, param is the item later passed to delegateFunc on
	/// click, and bEffect adds the effect animation.
	/// </summary>
	public static void Show( string strTip, UIAtlas atlas, string spriteName, GuideConfig.GuideDelegate delegateFunc, object param,bool bEffect=false )
	{
		Params pm = new Params(strTip,atlas,spriteName,delegateFunc,param,bEffect);
		if( lockQueue ) quePrompts.Enqueue(pm);
		else pm.Instance();
	}

	/// <summary>
	/// Rechecks every prompt source in turn: chest gifts, talent, rank, each building for harvest
	/// and events, each nonzero battle event slot, each Treasure under the CityEvent object, and
	/// each created worker. Requires a CityEvent object in the scene. Live prompts only gain the
	/// items they lack.
	/// </summary>
	public static void StartCheckPrompt()
	{
		PromptChestGifts();		// lord gifts

		PromptLearnTalent();
		PromptUpgradeRank();

		foreach(BuildingDataInfo bdi in BuildingManager.buildingDataList.Values) PromptHarvest(bdi);
		foreach(BuildingDataInfo bdi in BuildingManager.buildingDataList.Values) PromptBuldingEvent(bdi);
		for(int i=0;i<BattleEventManager.m_Events.Length;i++) PromptFightEvent(i);

		Treasure[] treasures = GameObject.Find("CityEvent").GetComponentsInChildren<Treasure>();
		if(treasures != null) {
			foreach(Treasure t in treasures) PromptChestEvent(t);
		}
		foreach(Worker wk in WorkerMain.m_createdWorker) PromptWorkerEvent(wk);
	}

	/// <summary>
	/// Drops one item from the prompt with caption type, and the prompt hides when that was its
	/// last item. Does nothing when no prompt has that caption.
	/// </summary>
	public static void RefreshPrompt(string type,object param)
	{
		GuidePrompt compGp;
		if(dictPrompts.TryGetValue(type,out compGp))
			compGp.RemoveParam(param);
	}

	/// <summary>
	/// Removes prompt by type.
	/// </summary>
	/// <param name="type">Type.</param>
	public static void RemovePrompt(string type)
	{
		// Starts the fade-out at once, whatever items remain.
		GuidePrompt compGp;
		if(dictPrompts.TryGetValue(type,out compGp)) 
			compGp.OnStayFinished(null);
	}

	/// <summary>
	/// Removes all prompt.
	/// </summary>
	public static void RemoveAll()
	{
		// Destroys prompt objects at once, without fading, and forgets all live and queued
		// prompts.
		if(PromptPanel)	{
			var gos = PromptPanel.GetComponentsInChildren<GuidePrompt>();
			foreach(var go in gos) {
				Destroy(go.gameObject);
			}
		}

		dictPrompts.Clear();
		quePrompts.Clear();
	}

	public static void PromptLearnTalent()
	{
		int iCrystal;
		// A prompt is shown when iPotential plus GetNextTalentNum is at least 0 and iCrystal,
		// returned through the out argument, is positive. The prompt's only item is null, which
		// still counts as one.
		if( TownMain.MasterInfo.iPotential+MasterTalent.GetNextTalentNum(out iCrystal) >= 0 && iCrystal > 0 )
		{
			AssetBundleLoader.LoadAtlas( "Atlas/UI/UICommon",null,
			                            delegate(UIAtlas atlas,UISprite sp) {
				Show(CaptionLearnTalent,atlas,CRes.dictIconName[6],GuideConfig.GuideTalentLearn,null);
			});
		}
	}

	public static void PromptUpgradeRank()
	{
		G_RankStatus nextStatus = new G_RankStatus();
		// Requires the Rank function to be unlocked, an upgradable rank and a status row for the
		// next rank. nextStatus serves only as that existence check.
		if( MainUI.GetFunc(MainUI.FUNC.Rank) && MasterRank.CheckRankUpgradable() >= 0 ) {
		   if( ScriptInfo.GetRankStatus(TownMain.GetMasterInfo().iRank+1,ref nextStatus) ) {
				AssetBundleLoader.LoadAtlas( "Atlas/UI/UICommon",null,
				                            delegate(UIAtlas atlas,UISprite sp) {
					Show(CaptionUpgradeRank,atlas,CRes.dictIconName[11],GuideConfig.GuideRankUpgrade,null);
				});
			}
		}
		
	}

	public static void PromptHarvest( BuildingDataInfo bdi )
	{
		// Keyed by building ID, so each harvestable building adds one to the harvest count.
		if(bdi.mainState == BuildingMainState.eHavest) {
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent",null,
			                            delegate(UIAtlas atlas,UISprite sp) {
				Show(CaptionHarvest,atlas,bdi.strEventIcon,GuideConfig.GuideBuildingHarvest,bdi.iBuildingID);
			});
		}
	}


	public static void PromptBuldingEvent( BuildingDataInfo bdi )
	{
		if(bdi.iEventID != 0) {
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent",null,
			                            delegate(UIAtlas atlas,UISprite sp) {
				Show(CaptionBuildingEvent,atlas,bdi.strEventIcon,GuideConfig.GuideEventBuilding,bdi.iBuildingID);
			});
		}
	}

	/// <summary>
	/// The Treasure itself is the item, so a click guides to that particular chest.
	/// </summary>
	public static void PromptChestEvent( Treasure t )
	{
		if(t != null) {
			AssetBundleLoader.LoadAtlas("Atlas/UI/TownItem",null,
			                            delegate(UIAtlas atlas,UISprite sp) {
				Show(CaptionChestEvent,atlas,"baoxiang_1",GuideConfig.GuideEventChest,t);
			});
		}
	}

	public static void PromptFightEvent( int idx )
	{
		// idx is a slot in BattleEventManager.m_Events, and a zero slot gives no prompt.
		if(idx < BattleEventManager.m_Events.Length && BattleEventManager.m_Events[idx] != 0) {
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent",null,
			                            delegate(UIAtlas atlas,UISprite sp) {
				Show(CaptionFightEvent,atlas,"bt_zhandou",GuideConfig.GuideEventFight,idx);
			});
		}
	}

	public static void PromptWorkerEvent( Worker wk )
	{
		if(wk != null && wk.iEventID!=0) {
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent",null,
			                            delegate(UIAtlas atlas,UISprite sp) {
				Show(CaptionWorkerEvent,atlas,wk.strEventIcon,GuideConfig.GuideEventWorker,wk);
			});
		}
	}

	public static void PromptNewArmy(int iArmyID)
	{
		// Requires the dictionary read with GetDict(8) to have more than two entries and the army
		// base row to exist. The item is the army's camp grade, so new armies of the same grade
		// merge into one count.
		if( PlayerData.MyData.GetDict(8).Count > 2 ) {
			G_Army arBase = new G_Army();
			if(ScriptInfo.GetArmyBase(iArmyID,ref arBase)) {
				AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_"+Converter.RealTrim(ref arBase.cResource),null,
				                            delegate(UIAtlas atlas,UISprite sp) {
					Show(CaptionNewArmy,atlas,string.Empty,GuideConfig.GuideArmyTrain,arBase.iArmyCampGrade,true);
				});
			}
		}
	}

	public static void PromptNewSkill(int iSkillID)
	{
		if( MainUI.GetFunc(MainUI.FUNC.Skill) ) {
			// The skill ID is stored before the row lookup, so it is set even when no prompt
			// follows.
			MasterSkill.newSkillID = iSkillID;
			G_SkillMain skMain = new G_SkillMain();
			if(ScriptInfo.GetSkillMain(iSkillID,ref skMain) != 0) {
				AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOSkill",null,
				                            delegate(UIAtlas atlas,UISprite sp) {
					Show(CaptionNewSkill,atlas,"sk_"+skMain.iIcon,GuideConfig.GuideSkillConfig,iSkillID);
				});
			}
		}
	}

	public static void PromptNewEquip(CMD_G_ItemData itData)
	{
		G_ItemBase itBase = Item.GetBase(itData.iID);
		// Only items whose base exists and whose iTID is 4 qualify. The item is the inventory
		// index.
		if( itBase.iID != 0 && itBase.iTID == 4 ) {
			AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem",null,
			                            delegate(UIAtlas atlas,UISprite sp) {
				Show(CaptionNewEquip,atlas,Converter.RealTrim(ref itBase.szIcon),GuideConfig.GuideItemUse,itData.iIndex,true);
			});
		}
	}

	public static void PromptSpotEvent(int eventID)
	{
		// Skipped while a spot-event prompt is live, so later event IDs are not added to it and no
		// atlas is loaded.
		if( !dictPrompts.ContainsKey(CaptionSpotEvent) ) {
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent",null,
			                            delegate(UIAtlas atlas,UISprite sp) {
				Show(CaptionSpotEvent,atlas,"bt_zhandou",GuideConfig.GuideClanEvent,eventID);
			});
		}
	}

	public static void PromptSpotActivity()
	{
		// Requires master grade 18 or higher. Duplicates are skipped as in PromptSpotEvent.
		if(TownMain.GetMasterInfo().iGrade < 18) return;
		if( !dictPrompts.ContainsKey(CaptionSpotActivity) ) {
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent",null,
			                            delegate(UIAtlas atlas,UISprite sp) {
				Show(CaptionSpotActivity,atlas,"bt_zhandou",GuideConfig.GuideBuildingHarvest,105);
			});
		}
	}

	/// <summary>
	/// Prompts the chest gifts.
	/// </summary>
	public static void PromptChestGifts()
	{
		// Walks listGifts in order and, for each gift ID, every owned item. The first owned gift
		// whose base level is at most the master's grade gets a prompt, then the method returns,
		// so one call shows at most one gift. For example, with grade 20, owning 18052 at level 10
		// and 18054 prompts only 18052.
		Dictionary<long,System.ValueType> dict = PlayerData.MyData.GetDict( (byte)DATATYPE.Item );
		CMD_G_MasterData master = TownMain.GetMasterInfo();

		foreach(int iItemID in listGifts) {
			foreach( ValueType itemValue in dict.Values ) {
				CMD_G_ItemData itData = (CMD_G_ItemData)itemValue;
				if( itData.iID == iItemID ) {
					G_ItemBase itBase = Item.GetBase(iItemID);
					if(itBase.iLevel <= master.iGrade) {
						AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem",null,
						                            delegate(UIAtlas atlas,UISprite sp) {
							Show(CaptionChestGifts,atlas,Converter.RealTrim(ref itBase.szIcon),GuideConfig.GuideItemUse,itData.iIndex,true);
						});
						return;
					}
				}
			}
		}
	}

	public static void PromptTowerFight()
	{
		if( !dictPrompts.ContainsKey(CaptionTowerFight) ) {
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent",null,
			                            delegate(UIAtlas atlas,UISprite sp) {
				// Tower and arena reports share GuideTowerFight and differ only in the message
				// type passed as the item.
				Show(CaptionTowerFight,atlas,"bt_zhandou",GuideConfig.GuideTowerFight,ENUM_TowerMsgType.TOWER);
			});
		}
	}

	public static void PromptFightWin()
	{
		if( !dictPrompts.ContainsKey(CaptionFightWin) ) {
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent",null,
			                            delegate(UIAtlas atlas,UISprite sp) {
				Show(CaptionFightWin,atlas,"bt_zhandou",GuideConfig.GuideTowerFight,ENUM_TowerMsgType.ARENA);
			});
		}
	}

	public static void PromptBossBuff()
	{
		if( !dictPrompts.ContainsKey(CaptionBossBuff) ) {
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent",null,
			                            delegate(UIAtlas atlas,UISprite sp) {
				// Boss prompts carry a null item and are skipped while one is live.
				Show(CaptionBossBuff,atlas,"bt_zhandou",GuideConfig.GuideBossBuff,null);
			});
		}
	}

	public static void PromptBossWnd()
	{
		if( !dictPrompts.ContainsKey(CaptionBossWnd) ) {
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIEvent",null,
			                            delegate(UIAtlas atlas,UISprite sp) {
				Show(CaptionBossWnd,atlas,"bt_zhandou",GuideConfig.GuideBossWnd,null);
			});
		}
	}
}
