/*
 * Shows a strip of function buttons for a tapped city building, or skips the strip and runs a
 * direct action when the building's type lists no functions. Create asks CheckFun first; if a
 * strip is needed it loads the prefab, binds the building data in the load callback and calls
 * UpdatePanel. UpdatePanel rebuilds the buttons through LoadBt, sizes the background and collider,
 * and slides the panel in. Each button's click is routed by method name, looked up in m_funName,
 * to a parameterless handler on this object. PanelTweenPosition flips m_iNext on every call, so
 * the same call opens and closes the panel, and TweenPositinEnd destroys the panel after the
 * closing slide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class BuildingFunctionPanel : MasterWnd
{
    /// <summary>
    /// Maps each button function to the name of the handler its click message calls on this panel;
    /// the five resource types and ePetTrain all share ClickProduct. LoadBt indexes this table
    /// directly, so a function type without an entry throws KeyNotFoundException when its button
    /// loads.
    /// </summary>
    public static Dictionary<E_BuildingFunctionType, string> m_funName = new Dictionary<E_BuildingFunctionType, string>()
    {
        {E_BuildingFunctionType.eErrorType,       "1"                 },
        {E_BuildingFunctionType.eSeeDetails,      "ClickSeeDetails"   },
        {E_BuildingFunctionType.eProductFood,     "ClickProduct"      },
        {E_BuildingFunctionType.eProductWood,     "ClickProduct"      },
        {E_BuildingFunctionType.eProductOre,      "ClickProduct"      },
        {E_BuildingFunctionType.eProductStone,    "ClickProduct"      },
        {E_BuildingFunctionType.eProductGold,     "ClickProduct"      },
        {E_BuildingFunctionType.eUpgrade,         "ClickUpgrade"      },
        {E_BuildingFunctionType.eTrainSoldier,    "ClickTrainSoldier" },
        {E_BuildingFunctionType.eAdvancedSoldier, "ClickAdvanceSoldier"},
        {E_BuildingFunctionType.eSacrifice,       "ClickSacrifice"    },
        {E_BuildingFunctionType.eCaveSearch,      "ClickCaveSearch"   },
        {E_BuildingFunctionType.eItemStrenght,    "ClickItemStrenght" },
        {E_BuildingFunctionType.eItemWash,        "ClickItemWash"     },
        {E_BuildingFunctionType.eItemInherit,     "ClickItemInherit"  },
        {E_BuildingFunctionType.eItemMosaic,      "ClickMosaic"       },
        {E_BuildingFunctionType.eItemMix,         "ClickMix"          },
        //元素塔
        {E_BuildingFunctionType.eFight,           "ClickFight"        },
        {E_BuildingFunctionType.eEntryShop,       "ClickEntryShop"    },
        {E_BuildingFunctionType.eSeeCivili,       "ClickSeeCivili"    },
        {E_BuildingFunctionType.ePetHatch,        "ClickPetHatch"     },
        {E_BuildingFunctionType.ePetTrain,        "ClickProduct"      },
        {E_BuildingFunctionType.eEnchat,          "ClickEnchantTemple"},
        {E_BuildingFunctionType.eWorldBoss,       "ClickWorldBoss"},
    };

    /// <summary>
    /// Direct actions for buildings whose type has an empty function list: CheckFun calls the entry
    /// with the building id, and a null entry means nothing happens. Every building id that reaches
    /// CheckFun with an empty list needs a key here, or the indexer throws.
    /// </summary>
    public static Dictionary<E_BuildingID, BuildingFun> m_buildingFun = new Dictionary<E_BuildingID, BuildingFun>()
    {
        { E_BuildingID.图腾  , new BuildingFun(ClickTotem) },
        { E_BuildingID.民居1 , new BuildingFun(ClickCamp)  },

        { E_BuildingID.副本  , null },
        { E_BuildingID.农田  , null},
        { E_BuildingID.淘金场, null },
        { E_BuildingID.兵营  , null },

        { E_BuildingID.洞穴  , new BuildingFun(ClickCave)   },
        { E_BuildingID.驯龙场, null },
        { E_BuildingID.铁匠铺, new BuildingFun(ClickSmithy) },
        { E_BuildingID.竞技场, new BuildingFun(ClickArena)  },
        { E_BuildingID.集市  , new BuildingFun(ClickShop)   },
        { E_BuildingID.科技馆, null },

        {E_BuildingID.民居2  ,new BuildingFun(ClickCamp)},
        {E_BuildingID.农田2  ,null},
        { E_BuildingID.淘金场2,null },

        {E_BuildingID.民居3  ,new BuildingFun(ClickCamp)},
        {E_BuildingID.农田3  ,null},
        { E_BuildingID.淘金场3,null },

        {E_BuildingID.民居4  ,new BuildingFun(ClickCamp)},
        {E_BuildingID.农田4  ,null},
        { E_BuildingID.淘金场4,null},

        { E_BuildingID.伐木场, null},
        { E_BuildingID.采石场, null},
        { E_BuildingID.采矿场, null},

        { E_BuildingID.资源场, new BuildingFun(ClickResourceF)},
        { E_BuildingID.传送门, new BuildingFun(ClickDoor) },
        { E_BuildingID.元素塔, new BuildingFun(ClickElemTower) },
        { E_BuildingID.造物主遗迹, new BuildingFun(ClickRelic) },
        { E_BuildingID.附魔神殿, null},
    };
    
    /// <summary>
    /// Building shown by the panel; it is set in Create's load callback before UpdatePanel runs and
    /// is read by every click handler.
    /// </summary>
    private BuildingDataInfo    m_buildingData;

    /// <summary>
    /// Parent of the loaded buttons; its SortChildren item width and height drive the background
    /// size in UpdatePanel.
    /// </summary>
    public GameObject m_btList;
    public GameObject m_objBack;
    public UILabel    m_lbNameGrade;
    public BoxCollider m_boxCollider;

    //每行高度
    protected int     m_iWinHeight = 160;

    /// <summary>
    /// Target Y for the shown position, half a row height above AutoScale.iBottom; with the height
    /// of 160 and iBottom at -300 it is -220.
    /// </summary>
    protected int     m_iShowY;
    /// <summary>
    /// Target Y for the hidden position, half a row height below AutoScale.iBottom; with the same
    /// numbers it is -380.
    /// </summary>
    protected int     m_iDisappearY;
    /// <summary>
    /// Y that the next PanelTweenPosition call slides to, toggled between m_iShowY and
    /// m_iDisappearY after each call.
    /// </summary>
    protected int     m_iNext;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Left empty so that opening plays no sound, while OnButtonExit still plays the close sound.
    /// </summary>
    protected override void  OnOpenSound()
    {
    }

    public override void UpdateDisplay(object obj)
    {

    }

    public override void ShowItemTip(object obj)
    {
        base.ShowItemTip(obj);
    }

    //创建对应建筑的按钮列表
    public static void Create(int iBuildingID)
    {
        // A false result means CheckFun already ran the building's direct action, so no panel is
        // created.
        if (!CheckFun(iBuildingID))
        {
            return;
        }

        Create("BuildingPanel/BuildingFunctionPanel", null, (GameObject go) =>
        {
            BuildingFunctionPanel script = go.GetComponent<BuildingFunctionPanel>();
            // The data is fetched again inside the asynchronous load callback; if there is none,
            // the panel closes itself instead of staying open empty.
            BuildingDataInfo  BuildingData =  BuildingManager.GetBuildingData(iBuildingID);
          
            if (BuildingData != null)
            {
                script.m_buildingData = BuildingData;
                script.UpdatePanel();
            }
            else
            {
                script.OnButtonExit(null);
            }
        });
    }
   
    //直接执行项目功能
    private static bool CheckFun(int iBuildingID)
    {
        BuildingDataInfo BuildingData = BuildingManager.GetBuildingData(iBuildingID);
        // An empty function list for the building's type means the building shows no strip at all.
        if (BuildingDefine.m_typeDefine[(E_BuildingType)BuildingData.iBuildingType].funList.Count <= 0)
        {
            BuildingFun fun = m_buildingFun[(E_BuildingID)iBuildingID];
            if (fun != null)
            {
                // The building id is passed through so that shared actions such as ClickCamp open
                // the panel for the correct building.
                fun(iBuildingID);
            }
            return false;
        }
        return true;
    }

    //刷新面板
    private void UpdatePanel()
    {
        // Counts the buttons that are requested. The count sets the background width even though
        // the buttons themselves load asynchronously.
        int iBintCount = 0; //按钮总数量

        SortChildren sortChildScrpt = m_btList.GetComponent<SortChildren>();

	   // Clears the old buttons first, so a repeated UpdatePanel call does not stack a second set.
	   GlobalMethod.DestroyChildren (m_btList.transform) ;
        // A grade-0 building gets no buttons, so the background shrinks to 15 units wide.
        if (m_buildingData.iBuildingGrade == 0)
        {
        }
        else
        {
            // The upgrade button is requested first and only below the maximum grade. The type's
            // functions follow in list order.
            if (!m_buildingData.bMaxGrade)
            {
                LoadBt(E_BuildingFunctionType.eUpgrade); //升级
                iBintCount++;
            }
            List<E_BuildingFunctionType> funList = BuildingDefine.GetTypeDefine(m_buildingData.iBuildingType).funList;
            foreach (E_BuildingFunctionType bfType in funList)
            {
                LoadBt(bfType);
                iBintCount++;
            }
        }

        m_lbNameGrade.text = GlobalMethod.getIDStr(m_buildingData.iBuildingID) + m_buildingData.strBuildingName + " LV" + m_buildingData.iBuildingGrade;

        // Example: three buttons with an item width of 100 give a width of 315. The height is one
        // item height plus 25. The size is applied as localScale to the background and then copied
        // to the collider.
        int iWidth = sortChildScrpt.m_iItemWight * iBintCount + 15;
        int iHeight = sortChildScrpt.m_iItemHeight + 25;

        m_objBack.transform.localScale = new Vector3(iWidth, iHeight, 1);
        // Places the panel at the bottom edge with z -100 before the slide starts, so the opening
        // tween runs from there to m_iShowY.
        gameObject.transform.localPosition = new Vector3(0, AutoScale.iBottom, -100);

        m_iDisappearY = AutoScale.iBottom - m_iWinHeight/2;
        m_iShowY = AutoScale.iBottom + m_iWinHeight / 2;
        // Starting at the shown position makes the first PanelTweenPosition slide the panel in and
        // leave m_iNext at m_iDisappearY. The next call, from OnButtonExit, slides it out.
        m_iNext = m_iShowY;

        PanelTweenPosition();
        // 设置碰撞体
        BoxCollider bc = GetComponent<BoxCollider>();
        bc.size = m_objBack.transform.localScale;
    }

    //加载按钮
    private void LoadBt(E_BuildingFunctionType eType)
    {
        // Loads one button prefab under m_btList. The callback names the button, routes its click
        // to the handler in m_funName and fills its icon and text sprites.
        AssetBundleLoader.AddChild(m_btList, "DynamicPrefabs/BuildingPanel/BuildingFunctionBt", null, (GameObject go) =>
        {
            // Zero-padded to two digits, so the names compare in numeric order as strings; for
            // example, type 7 becomes "07".
            go.name = ((int)eType).ToString().PadLeft(2,'0');
            GlobalMethod.RegistObjectMessage(go, gameObject, m_funName[eType], UIButtonMessage.Trigger.OnClick,true);

            UISprite spIcon =  go.transform.FindChild("spIcon").GetComponent<UISprite>();

            // The details button shows the building's own picture from an atlas that is fetched
            // asynchronously. Every other type uses a fixed sprite name from BuildingDefine.
            if (eType == E_BuildingFunctionType.eSeeDetails)
            {
                m_buildingData.GetBuildingAtlas((object atlas) =>
                {
                    spIcon.atlas = (UIAtlas)atlas;
                },-1);
                GlobalMethod.AdjustIconSize(spIcon, 60, 60);
                spIcon.transform.localPosition = new Vector3(0,0,-0.5f);
            }
            else
            {
                spIcon.spriteName = BuildingDefine.m_btIconName[eType];
                GlobalMethod.AdjustIconSize(spIcon, 60, 60);
            }

            UISprite spText = go.transform.FindChild("spText").GetComponent<UISprite>();
            spText.spriteName = BuildingDefine.m_btTextName[eType];
        });
    }

    protected void PanelTweenPosition()
    {
        // The component is reused if it is still present and added otherwise, because
        // TweenPositinEnd destroys it after each slide.
        TweenPosition twp = GetComponent<TweenPosition>();
        if (twp == null)
        {
            twp = gameObject.AddComponent<TweenPosition>(); ;
        }
        twp.from = twp.transform.localPosition;
        twp.duration = 0.2f;
        // Keeps x, moves to m_iNext and sets z to 0, starting from wherever the panel currently
        // is.
        twp.to = new Vector3(twp.transform.localPosition.x, m_iNext, 0);
        twp.eventReceiver = gameObject;
        twp.callWhenFinished = "TweenPositinEnd";

        // The flip happens when the slide starts, not when it ends. TweenPositinEnd therefore sees
        // m_iShowY only after a hiding slide.
        m_iNext = (m_iNext == m_iShowY) ? m_iDisappearY : m_iShowY;
    }

    private void TweenPositinEnd(TweenPosition tween)
    {
        // Removes the finished tween so the next slide starts from a fresh component.
        Destroy(tween);
        // After the opening slide, m_iNext is m_iDisappearY, so only the end of the closing slide
        // destroys the panel and clears MasterWnd.Wnd if it points here.
        if (m_iNext == m_iShowY)
        {
            Destroy(gameObject);
            if (MasterWnd.Wnd == this)
            {
                MasterWnd.Wnd = null;
            }
        }
    }

    //按钮功能

    /// <summary>退出界面</summary>
    public override void OnButtonExit(GameObject go)
    {
        OnCloseSound();
        // Starts the hiding slide so that TweenPositinEnd destroys the panel when the slide ends.
        PanelTweenPosition();
        base.OnButtonExit(go);
    }

    /// <summary>查看详情</summary>
    private void ClickSeeDetails()
    {
        BuildingDetailsPanel.Create(m_buildingData.iBuildingID);

    }

    /// <summary>收取生产</summary>
    private void ClickProduct()
    {
        BuildingProductPanel.Create(m_buildingData.iBuildingID);
    }

    /// <summary>升级</summary>
    private void ClickUpgrade()
    {
		
        // Chooses the upgrade prefab by building type. All production-type buildings share
        // ProductUpgradePanel, and types that are not listed use the generic BuildingUpgradePanel
        // prefab.
        switch ((E_BuildingType)m_buildingData.iBuildingType)
        {
            case E_BuildingType.民居:
                BuildingUpgradePanel.Create(m_buildingData.iBuildingID, "BuildingPanel/DwellingUpgradePanel");
                break;
            case E_BuildingType.农田:
            case E_BuildingType.淘金场:
            case E_BuildingType.驯龙场:
            case E_BuildingType.伐木场:
            case E_BuildingType.采石场:
            case E_BuildingType.采矿场:  
                BuildingUpgradePanel.Create(m_buildingData.iBuildingID, "BuildingPanel/ProductUpgradePanel");
                break;
            case E_BuildingType.图腾:
                BuildingUpgradePanel.Create(m_buildingData.iBuildingID, "BuildingPanel/TotemUpgradePanel");
                break;
            case E_BuildingType.兵营:
                BuildingUpgradePanel.Create(m_buildingData.iBuildingID, "BuildingPanel/BarracksUpgradePanel");
                break;
            default:
                BuildingUpgradePanel.Create(m_buildingData.iBuildingID, "BuildingPanel/BuildingUpgradePanel");
                break;
        }
		
    }

    /// <summary>训练士兵</summary>
    private void ClickTrainSoldier()
    {
        MasterWnd.CreateNew("WndArmyTrain");
    }

    /// <summary>士兵进阶</summary>
    private void ClickAdvanceSoldier()
    {
        MasterWnd.CreateNew("WndArmyUpgrade");
    }

    /// <summary>祭天</summary>
    private void ClickSacrifice()
    {
        MasterWnd.CreateNew("WndSacrificeMain", null, delegate(GameObject go)
        {
            // Sets the sacrifice window's z to 20 once it has loaded, keeping its x and y.
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 20f);
        });
    }

    //==========================驯龙场===================
    public static void ClickCave(int id)
    {
        // The static handlers take an int id so they match BuildingFun and can be stored in
        // m_buildingFun. Several of them, like this one, ignore the id.
        PetCavePanel.Create();
    }
    private void ClickCaveSearch()
    {
        // The instance handler reuses the static action and passes 0, since the id is not read.
        ClickCave(0);
    }

    //=============================铁匠铺功能======================

    public static void ClickSmithy(int id)
    {
        MasterWnd.CreateNew("WndSmithing");
    }

    private void ClickItemStrenght()
    {
        ClickSmithy(0);
    }

    private void ClickItemWash()
    {
        MasterWnd.CreateNew("WndForge");
    }

    private void ClickItemInherit()
    {
        MasterWnd.CreateNew("WndInherit");
    }

    private void ClickMosaic()
    {
        MasterWnd.CreateNew("WndEmbed");
    }

    private void ClickMix()
    {
        MasterWnd.CreateNew("WndDesign");
    }

    ////==============================元素塔===============
    private void ClickFight()
    {
        ClickArena(0);
    }
    public static void ClickArena(int id)
    {
		MasterWnd.CreateNew("WndPvp", null, delegate(GameObject go) {
			
			// The PvP window is filled with BtPvp.m_PvpInfoData only after it has loaded, in the
			// creation callback.
			go.GetComponent<WndPvp>().SetPvpInfo(BtPvp.m_PvpInfoData);
			
		});
    }

    private void ClickEntryShop()
    {
        ClickShop(0);
    }

   
    private void ClickSeeCivili()
    {
        CiviliPanel.Create();
    }

    private void ClickPetHatch()
    {
        // The hatch panel opens only if at least one egg exists; otherwise a toast is shown and
        // nothing opens.
        if (PetMain.GetEggData().Count <= 0)
        {
            Toast.Show("亲，你还没有宠物蛋！", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }
        PetHatchPanel.Create();
    }

    private void ClickEnchantTemple()
    {
        MasterWnd.CreateNew("WndEnchant");
    }

    private void ClickWorldBoss()
    {
        // Closes the current master window before the boss guide opens, which needs MasterWnd.Wnd
        // to be set at this point.
        MasterWnd.Wnd.OnButtonExit(null);
        GuideConfig.GuideBossWnd(null, false);
    }

    //================================================
    public static void ClickResourceF(int id)
    {
        ResourceFieldPanel.Create();
    }

    public static void ClickDoor(int id)
    {
        ResourceScencePanel.Create(null);
    }

    public static void ClickCamp(int id)
    {
        // Unlike the instance handlers, these open the upgrade panel for the building id that
        // CheckFun passed in.
        BuildingUpgradePanel.Create(id, "BuildingPanel/DwellingUpgradePanel");
    }
   
    public static void ClickTotem(int id)
    {
        BuildingUpgradePanel.Create(id, "BuildingPanel/TotemUpgradePanel");
    }

    public static void ClickElemTower(int id)
    {
        TowerMainPanel.Create();
    }

    public static void ClickRelic(int id)
    {
        ClanRelicView.ClickRelic();
    }

    //====================================
    public static void ClickEnchantTemple(int id)
    {
        MasterWnd.CreateNew("WndEnchant");
    }

    public static void ClickShop(int id)
    {
        MasterWnd.CreateNew("WndShop");
    }
}
