/*
 * Shows the master character's bag window: a paged grid of bag slots, six equipment slots, and the
 * character's stats, portrait and heraldry effect. InitDisplay builds one slot per unlocked bag
 * cell plus a row of locked cells, and ShowAll and FilteItemByType place item data into them. Slot
 * GameObjects are named after their item index, so the static helpers can find a slot with
 * FindChild and look up records in PlayerData's bag dictionary. UpdateDisplay answers server item
 * changes and bag growth. A locate request is stored by LocateSlot and carried out later by
 * doLocate, which flips the switchable panel to the right page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Bag window that extends MasterWnd; the static helpers reach the open instance through
/// MasterWnd.Wnd, so they do nothing when another window is active.
/// </summary>
public class MasterItem : MasterWnd
{
    //表示是否开启本地角色的移动
    public const bool ENABLE_LOCAL_MOVEMENT = false;

    public const int maxItemIndex = 0;
    /// <summary>
    /// Grid size of one page: 5 columns by 4 rows, which is why SortInterval is 20 and AlignSlot
    /// steps by 68 pixels per cell.
    /// </summary>
    private const int slotCols = 5;
    private const int slotRows = 4;
    private GameObject goToggle;
    /// <summary>
    /// Number of unlocked bag cells shown so far, so unlocked slots use indices 101 to 100 +
    /// nSlotNum; UpdateDisplay compares it to the server's iBagSlot to detect bag growth.
    /// </summary>
    private int nSlotNum;

    public UIAtlas AtlasBag;

    /// <summary>
    /// Unlocked slots keyed by item index (101 and up); locked slots all share index 0 and are kept
    /// in slotLocked instead.
    /// </summary>
    private Dictionary<int, BagSlot> dictSlots = new Dictionary<int, BagSlot>();

    private List<BagSlot> slotLocked = new List<BagSlot>();

    public UISprite aniMaster;

    public UISprite flagEffect;

    public UIPanel pnClip;
    public UIImageButton btnSort;

    public EquipSlot[] slotEquip;

    public Number numPower;
    public Number numTotalPower;

    public UILabel lbClass;
    public UILabel lbRank;
    public UILabel lbGrade;
    public UILabel lbAttack;
    public UILabel lbDefence;
    public UILabel lbName;
    public UILabel lbClan;
    public UILabel lbVIP;

    public UISlider sliderExp;
    public UISlider sliderHp;
    public UISlider sliderMp;
    /// <summary>
    /// Pending page-locate request, where -1 means none; 0 means the first locked cell and any
    /// other value is a bag item index.
    /// </summary>
    private int LocateIndex = -1;

    /// <summary>
    /// Stays true until InitDisplay finishes so OnButtonAll ignores toggle events fired while slots
    /// are still being built.
    /// </summary>
    private bool bInit = true;

    private UISwitchablePanel switchablePanel;

	void Awake ()
    {
        switchablePanel = pnClip.GetComponent<UISwitchablePanel>();

        // The panel calls back into this window when a page switch ends and when a drag begins.
        switchablePanel.onSwitchFinished = OnSwitchFinished;
        switchablePanel.onDragStarted = OnDragStarted;

        GlobalMethod.RegistObjectMessage(btnSort.gameObject, this.gameObject, "OnButtonSort", UIButtonMessage.Trigger.OnClick, true);

        // Tutorial arrows stay paused until InitDisplay has finished building the slots, where
        // GuideArrow.Continue is called.
        GuideArrow.Pause();
	}

    void Start()
    {
        //检测是否开启了某些功能
        CheckMasterFunc();

        InitStatus();
    }

    void Update()
    {
        doLocate();
    }

    private void doLocate()
    {
        // Runs every frame from Update and once at the end of InitDisplay, so a request made
        // before the slots exist is applied once layout is done.
        if (LocateIndex >= 0)
        {
            Debug.Log("LocateIndex " + LocateIndex);
            int idx = 0;
            if (LocateIndex == 0)
            {
                // Zero maps to the cell just after the last unlocked one; with nSlotNum 30, idx is
                // 131 and the page is (131-101)/20 = 1.
                idx = 100 + nSlotNum + 1;
            }
            else
            {
                idx = LocateIndex;
            }
            // Item index 125 gives page (125-101)/20 = 1, matching the page AlignSlot uses for
            // grid position 24.
            switchablePanel.SwitchToPage((idx-100-1)/SortInterval);
            LocateIndex = -1;
        }
    }

    private int sortDura = 0;
    /// <summary>
    /// Used both as the sort cooldown in seconds and as the number of cells per page.
    /// </summary>
    public const int SortInterval = 20;
    /// <summary>
    /// Called once per second by InvokeRepeating while the sort cooldown runs, counting sortDura
    /// down and updating the button label.
    /// </summary>
    private void CountSortDuration()
    {
        UILabel label = btnSort.GetComponentInChildren<UILabel>();
        --sortDura;

        if (sortDura < 1)
        {
            // CancelInvoke with no arguments stops every Invoke on this component, which here is
            // only this countdown.
            CancelInvoke();

            // A disabled collider means a filter tab is active; the grey skin is kept then, and
            // ShowAll restores it later.
            if(btnSort.collider.enabled)
            {
                GlobalMethod.SetImageButtonSkin(btnSort, "bt_lv", "bt_lv", "bt_cheng");                
            }

            label.text = "整 理";
        }
        else
        {
            label.text = "整理(" + sortDura + ")";
        }
    }

    /// <summary>
    /// Sends the sort request and starts a 20-second cooldown; the first countdown tick runs with
    /// no delay, so the label starts at 19.
    /// </summary>
    private void OnButtonSort()
    {
        if (sortDura < 1)
        {
            sortDura = SortInterval;
            GlobalMethod.SetImageButtonSkin(btnSort, "bt_hui", "bt_hui", "bt_hui");
            MasterMessage.Send("SendSortItem", null);
            InvokeRepeating("CountSortDuration", 0.0f, 1.0f);
        }
        else
        {
            Toast.Show("请稍后再进行此操作", null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    /// <summary>
    /// Gives every slot created by InsertSlot, unlocked and locked, back to the object pool before
    /// the base class tears the window down.
    /// </summary>
    override protected void OnDestroy()
    {
        if (BagSlot.aniGO)
        {
            GlobalMethod.DeleteEffectAnimation(BagSlot.aniGO);
        }

        foreach (BagSlot slot in dictSlots.Values)
        {
            slot.DestroyPooled();
        }
        foreach (BagSlot l in slotLocked)
        {
            l.DestroyPooled();
        }

        base.OnDestroy();
    }

    /// <summary>
    /// Fills the stat labels and the three sliders from the master's current data; UpdateDisplay
    /// calls it again after each change.
    /// </summary>
    void InitStatus()
    {
        //玩家角色数据
        CMD_G_MasterData masterData = TownMain.GetMasterInfo();

        //显示角色属性
        lbName.text = GlobalMethod.getIDStr(masterData.dwUserID) + Converter.Bytes2String(masterData.cNickName);
        lbGrade.text = masterData.iGrade.ToString();

        //显示玩家职业信息
        G_ClassStatus statusClass = new G_ClassStatus();
        ScriptInfo.GetClassStatus(masterData.iOccupation, ref statusClass);
        lbClass.text = Converter.Bytes2String(statusClass.strName);

        //显示玩家军衔信息
        G_RankStatus statusRank = new G_RankStatus();
        ScriptInfo.GetRankStatus(masterData.iRank, ref statusRank);
        lbRank.text = Converter.Bytes2String(statusRank.strName);

        lbClan.text = (ClanData.MyData != null) ? "<" + Converter.Bytes2String(ClanData.MyData.GetData<CMD_G_FightTeamBase>((int)PlayerData.TYPE_DATA.TYPE_PLAYER_FIGHTTEAMBASE).cFightTeamName) + ">" : string.Empty;

        lbVIP.text = "VIP " + VIPData.GetGrade();

        CMD_G_BattleStatusData statusBattle = PlayerData.MyData.GetData<CMD_G_BattleStatusData>((int)PlayerData.TYPE_DATA.TYPE_PLAYER_BATTLESTATUSDATA);

        lbAttack.text = "攻击：[692A00]" + statusBattle.iAttack +"[-]";
        lbDefence.text = "防御：[692A00]" + statusBattle.iDefence +"[-]";

        numPower.SetValue(MasterData.CalcMasterFightingPower().ToString());
        
        numTotalPower.SetValue(MasterData.CalcAllArrayFightingPower().ToString());

        ///master的mp改为动态显示蓝处的区域改为统一的技能消耗而不显示

        int[] skillFrontArray = MasterData.getEquipedSkill();
        
        int masterMpCost = 0;
        foreach (int templateId in skillFrontArray)
        {
            G_SkillMain statusSkill = new G_SkillMain();
            ScriptInfo.GetSkillMain(templateId, ref statusSkill);
            // Skill MP costs are stored as negative numbers, so they are negated; two skills with
            // iMpCost -40 and -60 give a total of 100.
            masterMpCost += -statusSkill.iMpCost;
        }

        //滑动条控制

        //默认等于1,因为hp只做消耗处理所以不做display变化
        sliderHp.sliderValue = 1;

        //消耗和持有的大小比例进度
        sliderMp.sliderValue = (masterMpCost>0)?((float)statusBattle.iMaxMP/(float)masterMpCost):1;

        //填充数值
        sliderHp.GetComponentInChildren<UILabel>().text = statusBattle.iMaxHP.ToString();
        sliderMp.GetComponentInChildren<UILabel>().text = statusBattle.iMaxMP.ToString() + "/" + masterMpCost;



        G_MasterExperience MasterExp = new G_MasterExperience();

        //客户端本地模拟经验进度表
        ScriptInfo.GetMasterExperience((TownMain.MasterInfo.iGrade+1), ref MasterExp);
        if (MasterExp.iMaxExp != 0)
        {
            // With iGradeXp 300 and iMaxExp -1000 the bar is 0.3 and the label reads 300/1000.
            sliderExp.sliderValue = (float)TownMain.MasterInfo.iGradeXp / (float)(-MasterExp.iMaxExp);
            sliderExp.GetComponentInChildren<UILabel>().text = TownMain.MasterInfo.iGradeXp +"/"+ -1 * MasterExp.iMaxExp;
        }
        else
        {
            // A zero iMaxExp means no next-grade row, so the bar shows full.
            sliderExp.sliderValue = 1f;
            sliderExp.GetComponentInChildren<UILabel>().text = TownMain.MasterInfo.iGradeXp + "/" + 0;
        }

    }

    /// <summary>
    /// Creates one pooled slot for the given item index and places it at grid position pos; the
    /// name is set to the index so FindChild can locate the slot by index.
    /// </summary>
    void InsertSlot(int index, int pos, bool bActivate)
    {
        //开启绑定脚本
        GameObject go = ObjectPoolManager.AddChild(pnClip.gameObject, AssetBundleLoader.GetPrefab("DynamicPrefabs/UIUnit/ItemSlot"));
        BagSlot slot =go.GetComponent< BagSlot>();
        if(!slot)
        {
            // The pooled prefab may lack a BagSlot, so one is added on demand.
            slot = go.AddComponent<BagSlot>();
        }

        ///添加偏移遮罩

        UISwitchPanelContants contants = go.GetComponent<UISwitchPanelContants>();
        if (contants)
        {
            // Lets the slot's drag handling talk to the same switchable panel as the window.
            contants.switchablePanel = this.switchablePanel;
        }
        

        //设置索引
        slot.name = index.ToString();
        slot.bActivate = bActivate;

        slot.itemIndex = index;

        AlignSlot(slot, pos);

        //对应不同状态添加不同描述父类
        if (slot.bActivate == true)
        {
            // Duplicate indices are skipped, so a second insert for an index keeps the first slot
            // in the dictionary.
            if (!dictSlots.ContainsKey(index))
            {
                dictSlots.Add(index, slot);
            }
        }
        else
        {
            // Locked cells are disabled and get a lock sprite whose atlas loads asynchronously, so
            // the icon may show a frame or more later.
            slot.Enable(false);

            UISprite s = NGUITools.AddWidget<UISprite>(slot.gameObject);

            AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", s, (atlas, ssp) => { ssp.spriteName = "win_suo"; ssp.MakePixelPerfect(); });

            slotLocked.Add(slot);
        }
    }

    /// <summary>
    /// Coroutine that builds the bag grid, fills the equipment slots, loads the portrait and
    /// heraldry, then shows all items.
    /// </summary>
    protected override IEnumerator InitDisplay()
    {
        CMD_G_MasterData data = TownMain.MasterInfo;
        nSlotNum = data.iBagSlot;

        UILabel loadingTip = FloatTip("请稍等...");
        // Waits one frame so the loading tip is drawn before the slot creation work starts.
        yield return null;

        G_ValueRange vr = new G_ValueRange();
        ScriptInfo.GetValueRange(ValueRange.MaxItemNum, ref vr);

        // One extra row of five locked cells after the unlocked ones, capped by the table maximum:
        // 30 unlocked and a maximum of 100 give 35 slots, 101 to 130 active and five locked.
        int nMaxSlot = Mathf.Min(nSlotNum + slotCols, (int)vr.fMaxVal);

        for (int i = 0; i < nMaxSlot; i++)
        {

            int index = 0;
            if (i < nSlotNum)
            {
                index = 101 + i;
            }
            else
            {
                index = 0;
            }

            InsertSlot(index, i, index != 0);
        }

        Dictionary<long, System.ValueType> m_ItemData = PlayerData.MyData.GetDict(PlayerData.DATA_INDEX_ITEM);

        // Equip
        for (int i = 0; i < 6; i++)
        {
            // For these indices SearchItemSlot takes the equipment branch and returns slotEquip[i]
            // itself.
            slotEquip[i].itemIndex = (i + (int)Item.TYPE.TYPE_Item) + 1; // 从装备栏11(10+1)开始
            if (m_ItemData.ContainsKey(slotEquip[i].itemIndex))
            {
                BagSlot itSlot = SearchItemSlot(slotEquip[i].itemIndex);
                if (itSlot != null)
                    itSlot.AddObj((CMD_G_ItemData)m_ItemData[slotEquip[i].itemIndex]);
            }
        }

        //显示大头像信息

        AssetBundleLoader.LoadAtlas(
            @"DynamicPrefabs/BattleUnit/Masters/" + TownMain.MasterInfo.iOccupation + @"/ma"
                        + TownMain.MasterInfo.iOccupation, aniMaster, (atlas, sp) =>
        {

            sp.spriteName = "daiji_1";
            sp.MakePixelPerfect();

            UISpriteAnimationEx ani = sp.gameObject.AddComponent<UISpriteAnimationEx>();
            // Idle portrait animation looping through the daiji_ frames at 4 frames per second.
            ani.mFPS = 4;
            ani.m_bIsLoop = true;

            ani.namePrefix = "daiji_";
        });

        //读取元素祝福数据
        Dictionary<long, System.ValueType> dictElm = PlayerData.MyData.GetDict((int)PlayerData.TYPE_DATA.TYPE_PLAYER_ELEMENT);
        // Found element records are packed at the front of the array; entries past elmNum keep
        // their default value.
        CMD_G_ItemData[] elmItemDatas = new CMD_G_ItemData[(int)Element.TYPE.TYPE_NUM];
        int elmNum = 0;
        for (int i = 0; i < (int)Element.TYPE.TYPE_NUM; i++)
        {
            System.ValueType elm;
            if (dictElm.TryGetValue(ElmWndPower.EncodeElmIndex(TownMain.MasterInfo.iOccupation, i + 1), out elm))
            {
                elmItemDatas[elmNum++] = (CMD_G_ItemData)elm;
            }
        }
        ViewPlayerBaseInfo.SetHeraldryEffectType(flagEffect, elmItemDatas);
        // Clears the init flag before ShowAll, so tab toggles are handled from now on.
        bInit = false;
        ShowAll();
        switchablePanel.ResetPosition();

        // Applies any locate request made while the coroutine was running.
        doLocate();

        GuideArrow.Continue();

        GameObject.Destroy(loadingTip.gameObject);
    }

    public override void OnButtonExit(GameObject go)
    {
        base.OnButtonExit(go);
    }

    //位置布局整理（包括回收再利用）
    void AlignSlot(BagSlot slot, int idx)
    {
        //左间距
        float padding = 10;

        //面板挂架和面板宽度
        float pantweenWidth = 10;

        // Page of the cell: every 20 positions move to the next panel page.
        int curOffset = idx / SortInterval;

        // Width of one page: 10 left padding, 5 cells of 68, and 10 between pages, so 360.
        float real_width = padding + 68 * 5 + pantweenWidth;

        float now_width = curOffset * real_width;
        
        // Position 27 is on page 1 with row 7/5 = 1 and column 2, giving x = 10 + 360 + 136 = 506
        // and y = -68.
        slot.transform.localPosition = new Vector3(padding + now_width + idx%5* 68, -(idx % (SortInterval) / 5) * 68, slot.transform.localPosition.z);
    }

    void OnDragStarted()
    {
        BaseTip.Hide(null);
    }

    void OnSwitchFinished(int n)
    {
    }

    /// <summary>
    /// Shared tail of every tab handler: goes back to the first page, plays the tab sound and hides
    /// any open tip.
    /// </summary>
    void OnFilteTab()
    {
        switchablePanel.ResetPosition();

        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
        BaseTip.Hide(null);
    }

    /// <summary>
    /// Hides every slot, then shows and packs from grid position 0 the slots of bag items whose
    /// type is in types, or, when equal is false, whose type is not in types.
    /// </summary>
    private void FilteItemByType( bool equal, params int[] types)
    {
        foreach (KeyValuePair<int, BagSlot> p in dictSlots)
        {
            p.Value.gameObject.SetActive(false);
        }
        foreach (BagSlot l in slotLocked)
        {
            l.gameObject.SetActive(false);
        }


        Dictionary<long, System.ValueType> dict = PlayerData.MyData.GetDict(PlayerData.DATA_INDEX_ITEM);

        int showSlot = 0;

        foreach (CMD_G_ItemData data in dict.Values)
        {
            // Equipment records, below INVENTORY_MAIN, are never shown in the bag grid.
            if (data.iIndex < (int)Item.INVENTORY.INVENTORY_MAIN) // 装备 / 副宝栏
                continue;

            G_ItemBase _base = Item.GetBase(data.iID);
            BagSlot slot = null;

            foreach (int type in types)
            {
                if (type == _base.iTID)
                {
                    dictSlots.TryGetValue(data.iIndex, out slot);
                    break;
                }
            }

            if (!equal)
            {
                // Inverts the match: a matching slot is dropped and a non-matching item's slot is
                // looked up instead.
                if (!slot)
                {
                    dictSlots.TryGetValue(data.iIndex, out slot);
                }
                else
                {
                    slot = null;
                }
            }

            if (slot)
            {
                slot.gameObject.SetActive(true);
                // Visible slots are packed in the dictionary's enumeration order, not by item
                // index.
                AlignSlot(slot, showSlot++);
            }
        }
    }

    /// <summary>
    /// Restores the unfiltered view: every unlocked slot goes back to its own grid position, gets
    /// the current item or loses a leftover item, and locked cells are shown again.
    /// </summary>
    private void ShowAll()
    {
        // Keeps the grey skin while the sort cooldown is still counting.
        if (sortDura <= 0)
        {
            GlobalMethod.SetImageButtonSkin(btnSort, "bt_lv", "bt_lv", "bt_cheng");                
        }
        btnSort.GetComponentInChildren<Collider>().enabled = true;

        foreach (KeyValuePair<int, BagSlot> p in dictSlots)
        {
            int arrangeCount = 0;
            if (p.Key != 0)
            {
                // Index 101 maps to grid position 0, 102 to 1, and so on.
                arrangeCount = p.Key - 101;
            }
            else
            {
                arrangeCount = nSlotNum;
            }
            p.Value.gameObject.SetActive(true);
            AlignSlot(p.Value, arrangeCount);

            Dictionary<long, System.ValueType> dict = PlayerData.MyData.GetDict((int)PlayerData.TYPE_DATA.TYPE_PLAYER_BAG);
            System.ValueType obj;
            if (dict.TryGetValue(p.Key, out obj))
            {
                CMD_G_ItemData data = (CMD_G_ItemData)obj;

                //读取item数据
                G_ItemBase statusItem = new G_ItemBase();
                ScriptInfo.GetItemBase(data.iID, ref statusItem);

                p.Value.AddObj(data);
            }
            else
            {
                Item item = p.Value.GetComponentInChildren<Item>();
                if (item != null)
                    Destroy(item.gameObject);
            }
        }

        foreach (BagSlot l in slotLocked)
        {
            // Locked cells are only reshown, not realigned; their positions come from InsertSlot
            // or UpdateDisplay.
            l.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Toggle events fire for both the checked and unchecked state, so only the checked event after
    /// init rebuilds the view.
    /// </summary>
    private void OnButtonAll(bool mCheck)
    {
        if (!mCheck || bInit)
            return;

        ShowAll();
        OnFilteTab();
    }

    private void OnButtonEquip(bool mCheck)
    {
        if (!mCheck)
            return;

        // Sorting is blocked while a filter is shown: grey skin and a disabled collider until
        // ShowAll.
        GlobalMethod.SetImageButtonSkin(btnSort, "bt_hui", "bt_hui", "bt_hui");
        btnSort.GetComponentInChildren<Collider>().enabled = false;

        FilteItemByType(true, (int)Item.TYPE.TYPE_Equip, (int)Item.TYPE.TYPE_Assist); // 武器、装备
        OnFilteTab();
    }

    private void OnButtonGem(bool mCheck)
    {
        if (!mCheck)
            return;

        GlobalMethod.SetImageButtonSkin(btnSort, "bt_hui", "bt_hui", "bt_hui");
        btnSort.GetComponentInChildren<Collider>().enabled = false;

        FilteItemByType(true, (int)Item.TYPE.TYPE_Gem);
        OnFilteTab();
    }

    private void OnButtonItem(bool mCheck)
    {
        if (!mCheck)
            return;
                
        GlobalMethod.SetImageButtonSkin(btnSort, "bt_hui", "bt_hui", "bt_hui");
        btnSort.GetComponentInChildren<Collider>().enabled = false;

        // With equal false this tab shows everything that is not equipment, assist or gem.
        FilteItemByType(false, (int)Item.TYPE.TYPE_Equip, (int)Item.TYPE.TYPE_Assist, (int)Item.TYPE.TYPE_Gem);
        OnFilteTab();
    }

    //slotIndex 只是锚定，暗示放到哪个装备位上，进入此函数，说明slotIndex对应格子可以装备
    public GameObject EquipItem(Item item, int slotIndex)
    {
        if (item == null)
            return null;

        Item itemEquiped = null;

        G_Equipment equip = new G_Equipment();

        if (ScriptInfo.GetEquipment(item.Base.iID, ref equip))
        {
            //如果是等级和职业符合的装备，就装备
            GameObject equiped = null;
            // A slotIndex of 0 accepts the equipment's own slot; any other value must equal the
            // equipment's slot id.
            if (slotIndex == 0 || equip.iEID == slotIndex)
            {
                equiped = slotEquip[equip.iEID - (int)Item.TYPE.TYPE_Item - 1].gameObject;

                // A child named after the slot id under Panel - Back replaces the slotEquip entry
                // when present.
                Transform t = transform.FindChild("Panel - Back/" + equip.iEID.ToString());
                if (t != null)
                {
                    equiped = t.gameObject;
                }
            }

            if (equiped != null)
            {
                G_ItemBase itemBase = item.Base;
                CMD_G_MasterData masterData = TownMain.GetMasterInfo();

                if (itemBase.iLevel <= masterData.iGrade)
                {
                    if ((itemBase.iClass == (int)Item.VOCATRION.VOCATRION_ALL || itemBase.iClass == masterData.iOccupation))
                    {
                        itemEquiped = item;
                    }
                }
            }
        }

        return (itemEquiped == null) ? null : itemEquiped.gameObject;
    }

    public void UnequipItem(Item item)
    {
        // 放回背包空位，顺序从左上到右下
        if (item == null)
            return;

        // Returns 0 when the bag is full, and then the item is left where it is.
        int slot = SearchEmptySlot();
        if (slot > 0)
        {
            pnClip.transform.FindChild(slot.ToString()).GetComponent<BagSlot>().PutObj(item);
        }
    }

    /// <summary>
    /// Refreshes the slot of a changed item, adds slots when the server reports more bag cells,
    /// then redraws the stats.
    /// </summary>
    public override void UpdateDisplay(object obj)
    {
        if (obj is CMD_G_ItemData)
        {
            //将数据和显示联系起来了
            CMD_G_ItemData data = (CMD_G_ItemData)obj;
            //寻找物品槽
            BagSlot slot = SearchItemSlot(data.iIndex);
            if (slot != null)
                slot.AddObj(data);
        }

        // 升级解锁
        CMD_G_MasterData pData = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.DATA_INDEX_MASTER);
        if (nSlotNum < pData.iBagSlot)
        {
            for (int i = nSlotNum; i < pData.iBagSlot; i++)
            {
                // New cells continue the index run: with INVENTORY_MAIN at 100, growing from 30 to
                // 35 cells adds indices 131 to 135 at positions 30 to 34.
                int index = (((int)Item.INVENTORY.INVENTORY_MAIN + 1)) + i;
                InsertSlot(index, i, true);
            }

            G_ValueRange vr = new G_ValueRange();
            ScriptInfo.GetValueRange(ValueRange.MaxItemNum, ref vr);

            //移动背包解锁状态位置
            if (pData.iBagSlot < vr.fMaxVal)
            {
                for (int i = 0; i < slotLocked.Count; i++)
                {
                    // Locked cells move to the positions just after the new last unlocked cell.
                    AlignSlot(slotLocked[i], TownMain.MasterInfo.iBagSlot + i);
                }
            }
            else
            {
                for (int i = 0; i < slotLocked.Count; i++)
                {
                    // At the table maximum no locked cells remain to show.
                    slotLocked[i].gameObject.SetActive(false);
                }
            }
            

            // Updated only after the loop and relayout, which use the old value as their starting
            // point.
            nSlotNum = pData.iBagSlot;

            switchablePanel.Refresh();
        }
        
        

        InitStatus();
    }

    public override void ShowItemTip(object obj)
    {

    }

    /// <summary>
    /// Clears dataList, fills it with every record of the given item id and returns the summed
    /// stack count; two stacks of 5 and 3 return 8.
    /// </summary>
    public static int SearchItemData(int iItemID, List<CMD_G_ItemData> dataList)
    {
        int iCount = 0;

        dataList.Clear();
        Dictionary<long, System.ValueType> dict = PlayerData.MyData.GetDict(PlayerData.DATA_INDEX_ITEM);

        foreach (System.ValueType obj in dict.Values)
        {
            CMD_G_ItemData src = (CMD_G_ItemData)obj;
            if (src.iID == iItemID)
            {
                iCount += src.iCount;

                dataList.Add(src);
            }
        }

        return iCount;
    }

    /// <summary>
    /// Copies the bag record stored at the given index into data and returns its count.
    /// </summary>
    public static int SearchItemData(int index, ref CMD_G_ItemData data)
    {
        data = PlayerData.MyData.GetData<CMD_G_ItemData>((int)PlayerData.TYPE_DATA.TYPE_PLAYER_BAG, index);
        return data.iCount;
    }

    /// <summary>
    /// Total count of one item id over every bag record, stacks summed.
    /// </summary>
    public static int GetItemCount(int iItemID)
    {
        int iCount = 0;
        Dictionary<long, System.ValueType> dict = PlayerData.MyData.GetDict((int)PlayerData.TYPE_DATA.TYPE_PLAYER_BAG);

        foreach (System.ValueType obj in dict.Values)
        {
            CMD_G_ItemData src = (CMD_G_ItemData)obj;
            if (src.iID == iItemID)
            {
                iCount += src.iCount;
            }
        }

        return iCount;
    }

    /// <summary>
    /// Counts free indices: 100 means bag indices 101 to 100 + iBagSlot, 11 to 15 check only that
    /// one equipment index, and any other value gives 0 because the range is empty.
    /// </summary>
    public static int CalcEmptySlot(int slotType = 100)
    {
        int lrange = slotType;
        int rrange = 0;
        int iCount = 0;

        switch (slotType)
        {
            // 包裹
            case 100:
                lrange = slotType + 1;
                rrange = lrange + TownMain.MasterInfo.iBagSlot;
                break;

            // 伙伴装备栏
            // 主角 和 伙伴 的装备检测并不一样
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
                rrange = slotType + 1;
                break;
            default:
                break;
        }

        Dictionary<long, System.ValueType> dict = PlayerData.MyData.GetDict((int)PlayerData.TYPE_DATA.TYPE_PLAYER_BAG);
        for (int i = lrange; i < rrange; i++)
        {
            if (!dict.ContainsKey(i))
                iCount++;
        }

        return iCount;
    }

    /// <summary>
    /// Same ranges as CalcEmptySlot but returns the first free index, scanning upward (top-left
    /// first), or 0 when none is free.
    /// </summary>
    public static int SearchEmptySlot(int slotType = 100)
    {
        /*
         *  物品布局优先级：从左上到右下
         */

        int lrange = slotType;
        int rrange = 0;

        switch (slotType)
        {
            // 包裹
            case 100:
                lrange = slotType + 1;
                rrange = 101 + TownMain.MasterInfo.iBagSlot;
                break;

            // 伙伴装备栏
            // 主角 和 伙伴 的装备检测并不一样
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
                rrange = slotType + 1;
                break;
            default:
                break;
        }

        Dictionary<long, System.ValueType> dict = PlayerData.MyData.GetDict((int)PlayerData.TYPE_DATA.TYPE_PLAYER_BAG);
        for (int i = lrange; i < rrange; i++)
        {
            if (!dict.ContainsKey(i))
                return i;
        }

        return 0;
    }

    /// <summary>
    /// Maps an item index to its slot: bag indices and 0 are found by child name under pnClip, and
    /// any other index goes to slotEquip at index - TYPE_Item - 1.
    /// </summary>
    public static BagSlot SearchItemSlot(int index)
    {
        MasterItem item = MasterWnd.Wnd.GetComponent<MasterItem>();
        if (item != null)
        {
            // 包裹
            if ((index > (int)Item.INVENTORY.INVENTORY_MAIN && index < 1000) || index == 0)
            {
                // Index 0 returns the first child named 0, which is a locked cell.
                return item.pnClip.transform.FindChild(index.ToString()).GetComponent<BagSlot>();
            }
            else
            {
                //装备
                return item.slotEquip[index - (int)Item.TYPE.TYPE_Item - 1];
            }
        }

        return null;
    }

    /// <summary>
    /// Exchanges the Item objects of two slots; when one side was empty, that slot's index is read
    /// back from player data and any record there is added.
    /// </summary>
    public static void SwapItem(BagSlot src, BagSlot dst)
    {
        BaseTip.Hide(null);

        MasterItem item = MasterWnd.Wnd as MasterItem;
        if (item != null)
        {
            if (src != null && dst != null)
            {
                //首先隐藏道具详情
                BaseTip.Hide(null);

                Item srcObj = src.Obj;
                Item dstObj = dst.Obj;
                dst.PutObj(srcObj);
                src.PutObj(dstObj);

                if (srcObj == null)
                {
                    CMD_G_ItemData data = PlayerData.MyData.GetData<CMD_G_ItemData>(PlayerData.DATA_INDEX_ITEM, int.Parse(dst.name));
                    // A record whose iIndex is 0 is taken as no item at that index.
                    if (data.iIndex!=0)
                    {
                        dst.AddObj(data);
                    }
                }
                if (dstObj == null)
                {
                    CMD_G_ItemData data = PlayerData.MyData.GetData<CMD_G_ItemData>(PlayerData.DATA_INDEX_ITEM, int.Parse(src.name));
                    if (data.iIndex != 0)
                    {
                        src.AddObj(data);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the dragged item held under Unit.goTemp to the bag slot named after its data index.
    /// </summary>
    public static void PutItemBack()
    {
        MasterItem item = MasterWnd.Wnd as MasterItem;
        if (item != null)
        {
            //只检测逻辑槽
            Item goItem = Unit.goTemp.GetComponentInChildren<Item>();
            if (goItem != default(Item) && goItem != null)
            {
                if (goItem != null)
                {
                    BagSlot slot = item.pnClip.transform.FindChild(goItem.Data.iIndex.ToString()).GetComponent<BagSlot>();
                    slot.PutObj(goItem);
                }
            }
        }
    }

    /// <summary>
    /// Only stores the request; Update applies it on the next frame. Returns whether the request is
    /// active.
    /// </summary>
    public bool LocateSlot(int slotIndex)
    {
        LocateIndex = slotIndex;
        return LocateIndex >= 0;
    }

    /// <summary>
    /// 让背包界面定位到指定ItemId的位置，itemId必须是存在于背包中的Item，否则无法定位
    /// </summary>
    /// <param name="itemID">item表id</param>
    public bool LocateItem(int itemID)
    {
        List<CMD_G_ItemData> tmp = new List<CMD_G_ItemData>();
        SearchItemData(itemID, tmp);

        foreach (CMD_G_ItemData d in tmp)
        {
            if (d.iIndex > 100)
            {
                return LocateSlot(d.iIndex);
            }
        }
        return LocateSlot(0);
    }

    /// <summary>
    /// Result codes for using an item: -1 failure, 0 success, then 1, 2 and 3 for level, item and
    /// slot errors.
    /// </summary>
    public enum USE_ITEM
    {
        USE_ITEM_FAIL = -1,
        USE_ITEM_SUC = 0,
        USE_ITEM_ERR_LEVEL,
        USE_ITEM_ERR_ITEM,
        USE_ITEM_ERR_SLOT,
    };
}
