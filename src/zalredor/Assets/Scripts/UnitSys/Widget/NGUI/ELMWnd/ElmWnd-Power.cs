/*
 * Drives a window that shows each army's battle flag, the six emblem slots mounted on it, and a
 * paged grid of bag emblem slots, and sends sort, flag-upgrade and eat commands. All slots share
 * one dictionary keyed by slot number: 1–6 for the selected flag and 1001 upward for bag slots. A
 * full item index puts a flag type in the high 16 bits above that slot number, and the static
 * helpers at the end encode and decode it. InitDisplay builds the slot objects after one frame,
 * then UpdateDisplay takes item data in several runtime shapes, places it into slots and grows the
 * bag grid when the master's slot count rises. Picking an army goes through ShowItemTip to
 * UpdateFlag and fills the flag slots; EnterEatMode marks which bag items a chosen item can
 * consume, and both Confirm and the eat-all path build a command and open a preview dialog.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using ElmKey = System.Int32;

public class ElmWndPower : MasterWnd
{
    /// <summary>
    /// Shape of one page of bag slots: 4 columns by 3 rows, so 12 per page; AlignSlot and the page
    /// arithmetic in Update use these same numbers as literals.
    /// </summary>
    const int SLOT_COLS = 4;
    const int SLOT_ROWS = 3;

    /// <summary>
    /// Local positions of the flag slots around the flag sprite. The count of six sets how many
    /// flag slots InitDisplay creates and how many UpdateFlag and ShowItemTip walk, with list
    /// position i mapping to slot key i + 1.
    /// </summary>
    static readonly List<Vector3> listSlotV3 = new List<Vector3>() 
    {
        new Vector3(-110f,  20f, 0), //1
        new Vector3(-110f, -60f, 0), //2
        new Vector3(-50f, -125f, 0), //5
        new Vector3( 50f, -125f, 0), //3
        new Vector3(110f,  -60f, 0), //6
        new Vector3(110f,   20f, 0), //4
    };

    /// <summary>
    /// Horizontal offset of the first bag-slot column inside every page, added in AlignSlot.
    /// </summary>
    const float LEFT_GAP = 10f;
    const float RIGHT_GAP = 10f;

    public GameObject goSlots;

    public GameObject goLock;

    public GameObject goDetail;

    public GameObject goMark;

    /// <summary>
    /// Shows the master grade needed to unlock the flag; InitDisplay sets it only when goMark is
    /// visible.
    /// </summary>
    public Number numLockLv;

    public UIPanel pnAvatar;
    public UIPanel pnElms;

    public UIImageButton btnUpgrade;
    public UIImageButton btnEatAll;
    public UIImageButton btnSort;
    public UIImageButton btnConfirm;
    public UIImageButton btnCancel;
    public UIImageButton btnDetail;

    public UISprite spFlag;
    public UILabel lbName;
    public UILabel lbPower;
    public UILabel lbFlag;
    public UILabel lbLevel;
    public UILabel lbFlagGrade;
    public UILabel lbFlagAttr;

    /// <summary>
    /// Created in Start as a child panel at local z -10; the flag upgrade dialog is parented to it.
    /// </summary>
    UIPanel pnDlg;  // 对话窗口容器
    UISwitchablePanel switchablePanel;

    /// <summary>
    /// Number of bag slots the UI has built. UpdateDisplay compares it with the master's current
    /// iElmSlot to decide how many slots to add.
    /// </summary>
    int nSlotNum;

    /// <summary>
    /// Army avatar slots in creation order; EnterEatMode toggles their bActivate to allow or block
    /// switching flags.
    /// </summary>
    List<ArmySlot> listArmy = new List<ArmySlot>();
    /// <summary>
    /// Keys 1–6 hold the flag slots (FlagSlot instances) and keys 1001 upward hold the bag slots.
    /// Placeholder slots with index 0 are never stored here, so lookups for them fail.
    /// </summary>
    Dictionary<ElmKey, ElmSlot> dictSlots = new Dictionary<ElmKey, ElmSlot>();

    /// <summary>
    /// Position of the first of the four lock display slots; each later one is 68 pixels further
    /// right.
    /// </summary>
    readonly Vector3 lockV3 = new Vector3(-102f, 0);
    /// <summary>
    /// Placeholder slots for capacity not yet opened. They stay disabled and are re-aligned after
    /// the real slots whenever the bag grows.
    /// </summary>
    List<ElmSlot> listUnactive = new List<ElmSlot>();

    /// <summary>
    /// Flag type of the currently pressed army, derived from its army ID through UnitID2FlagID.
    /// </summary>
    public int getFlagType()
    {
        // goPressed is a shared static, and the type check fails when it is null. With no army
        // selected the method returns 0, which UpdateFlag treats as nothing to show.
        if (ArmySlot.goPressed is ArmySlot)
        {
            return ElmWndPower.UnitID2FlagID(ArmySlot.goPressed.GetComponentInChildren<Army>().Data.iArmyID);
        }

        return 0;
    }

    void Awake()
    {
        // Pauses the guide arrow while the window builds; InitDisplay resumes it as its last step.
        GuideArrow.Pause();
    }

    void Start()
    {
        switchablePanel = pnElms.GetComponent<UISwitchablePanel>();
        // Swipe page width, matching the 292-pixel page offset that AlignSlot uses.
        switchablePanel.switchSize = 292;

        // Handlers are bound by method name, so these strings must stay equal to the method names
        // below.
        GlobalMethod.RegistObjectMessage(btnUpgrade.gameObject, this.gameObject, "OnButtonFlagUpgrade", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(btnEatAll.gameObject, this.gameObject, "OnButtonEatAll", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(btnSort.gameObject, this.gameObject, "OnButtonSort", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(btnConfirm.gameObject, this.gameObject, "OnButtonConfirm", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(btnCancel.gameObject, this.gameObject, "OnButtonCancel", UIButtonMessage.Trigger.OnClick);
        // onSelect passes the selected state, and the detail panel is shown only while the button
        // stays selected.
        UIEventListener.Get(btnDetail.gameObject).onSelect = OnButtonDetail;

        // Labels stay blank and the flag sprite grey until an army is selected and UpdateFlag
        // fills them.
        lbName.text = string.Empty;
        lbPower.text = string.Empty;
        lbFlag.text = string.Empty;
        lbFlagAttr.text = string.Empty;
        spFlag.color = Color.grey;
        lbLevel.text = string.Empty;

        pnDlg = NGUITools.AddChild<UIPanel>(this.gameObject);
        pnDlg.name = "pnDialog";
        pnDlg.cachedTransform.localPosition = new Vector3(0, 0, -10);

        goMark.SetActive(false);
    }

    #region 排序相关

    void Update()
    {
        // LocateSlot only stores the wanted slot index, and the page jump happens here on the next
        // frame. The index is then reset to -1 so the jump runs once.
        if (LocateIndex >= 0)
        {
            Debug.Log("LocateIndex " + LocateIndex);
            // Index 0 means "just past the last slot". With nSlotNum 20 that gives 1021, and (1021
            // - 1000) / 12 = 1, the second page. A request for 1030 gives page 2.
            int slotIdx = LocateIndex == 0 ? 1000 + nSlotNum + 1 : LocateIndex;

            switchablePanel.SwitchToPage((slotIdx - 1000) / 12);

            LocateIndex = -1;
        }
    }

    /// <summary>
    /// 一键吞噬。
    /// </summary>
    void DoEatAll()
    {
        // Collects the keys of locked slots into a four-entry array, with unused entries left at
        // 0. The same array filters both the source and the targets, and it is handed to the
        // preview dialog.
        CMD_G_EatAllElm cmdNewLocked;
        cmdNewLocked = new CMD_G_EatAllElm();
        cmdNewLocked.dwUserID = PlayerData.MyData.UserID;
        cmdNewLocked.arrayLock = new ElmKey[4];

        int nLocked = 0;
        foreach (var k in dictSlots)
        {
            if (k.Value.isLock)
            {
                cmdNewLocked.arrayLock[nLocked++] = k.Key;
                if (nLocked > 4)
                {
                    Debug.LogError("Too many locked elements!!");
                    break;
                }
            }
        }

        CMD_G_EatSomeElm cmdTemp;
        cmdTemp = new CMD_G_EatSomeElm();
        // Room for up to 60 target indices; each bag item that passes the filters below takes the
        // next entry.
        cmdTemp.arrayDst = new ElmKey[60];

        var dictElm = PlayerData.MyData.GetDict((int)CMD_GAME.SUB_G_ELM);
        var dictAttr = PlayerData.MyData.GetDict((int)CMD_GAME.SUB_G_POWER_ATTR);


        // A default record whose iID of 0 means no source chosen yet. The loop keeps the best
        // source: highest quality first, then highest level, then highest exp, then the lowest
        // index.
        CMD_G_ItemData smallestElm = new CMD_G_ItemData();
        foreach (CMD_G_ItemData v1 in dictElm.Values)
        {
            var itemBase1 = Item.GetBase(v1.iID);
            // Items with iTID 10 are never chosen as the source.
            if (itemBase1.iTID == 10)
            {
                continue;
            }

            // An index above 65536 carries a flag type in its high 16 bits, so this skips items
            // mounted on a flag; bag indices start at 1001.
            if (v1.iIndex > 65536)
            {
                continue;
            }

            bool isLocked1 = false;
            foreach (int i in cmdNewLocked.arrayLock)
            {
                if (i == v1.iIndex)
                {
                    isLocked1 = true;
                    break;
                }
            }

            if (isLocked1)
            {
                continue;
            }

            // The attribute record is read with the indexer by the item's key, so every candidate
            // needs an entry.
            var attr1 = (CMD_G_ElmAttr)dictAttr[(long)v1.key];

            var elmBase1 = ElmPowerStructs.GetElmMarrow(v1.iID);
            G_ElmUpgrade stUpgrade1;
            stUpgrade1 = new G_ElmUpgrade();
            // A zero result for level + 1 means the item cannot level further, so it cannot be the
            // eater.
            if (ElmPowerStructs.G_GetElmUpgrade(elmBase1.iRule, attr1.iLevel + 1, ref stUpgrade1) == 0)
            {
                continue;
            }

            // The first candidate is adopted, then compared with itself, which leaves it
            // unchanged.
            if (smallestElm.iID == 0)
            {
                smallestElm = v1;
            }

            var smallestItem = Item.GetBase(smallestElm.iID);
            // Example: if the kept item has quality 3 at level 5 and a quality-3 item at level 7
            // arrives, the level-7 one replaces it. If level and exp also tie, a slot 1002 item
            // replaces a 1005 one.
            if (smallestItem.iQuality == itemBase1.iQuality)
            {
                var attr2 = (CMD_G_ElmAttr)dictAttr[(long)smallestElm.key];

                if (attr2.iLevel == attr1.iLevel)
                {
                    if (attr2.iExp == attr1.iExp)
                    {
                        if (smallestElm.iIndex > v1.iIndex)
                        {
                            smallestElm = v1;
                        }
                    }
                    else if (attr2.iExp < attr1.iExp)
                    {
                        smallestElm = v1;
                    }
                }
                else if (attr2.iLevel < attr1.iLevel)
                {
                    smallestElm = v1;
                }
            }
            else if (smallestItem.iQuality < itemBase1.iQuality)
            {
                smallestElm = v1;
            }
        }

        if (smallestElm.iID != 0)
        {
            var itemBase2 = Item.GetBase(smallestElm.iID);
            var masterData = PlayerData.MyData.GetData<CMD_G_MasterData>();
            // The chosen source's base level is checked against the master grade. If it is too
            // high, a toast names the needed grade and nothing is sent.
            if (itemBase2.iLevel > masterData.iGrade)
            {
                Toast.Show("需要领主等级达到" + itemBase2.iLevel);
                return;
            }

            cmdTemp.iIdxSrc = smallestElm.iIndex;

            int n = 0;
            // Targets are all bag items except the source and any locked ones.
            foreach (CMD_G_ItemData v in dictElm.Values)
            {
                if (v.iIndex == cmdTemp.iIdxSrc)
                {
                    continue;
                }

                if (v.iIndex > 65536)
                {
                    continue;
                }

                bool isLocked = false;
                foreach (int i in cmdNewLocked.arrayLock)
                {
                    if (i == v.iIndex)
                    {
                        isLocked = true;
                        break;
                    }
                }

                if (isLocked)
                {
                    continue;
                }

                itemBase2 = Item.GetBase(v.iID);
                // Only iTID 9 items get the exp and max-level checks. Items of any other type go
                // straight into the target list.
                if (itemBase2.iTID == 9)
                {
                    var attr = (CMD_G_ElmAttr)dictAttr[(long)v.key];

                    var elmBase = ElmPowerStructs.GetElmMarrow(v.iID);
                    // A negative base exp marks an item that cannot be fed to another, so it is
                    // left out.
                    if (elmBase.iBaseExp < 0)
                    {
                        continue;
                    }

                    G_ElmUpgrade stUpgrade;
                    stUpgrade = new G_ElmUpgrade();
                    if (ElmPowerStructs.G_GetElmUpgrade(elmBase.iRule, attr.iLevel + 1, ref stUpgrade) == 0)
                    {
                        continue;
                    }
                }

                cmdTemp.arrayDst[n++] = v.iIndex;
            }

            if (n > 0)
            {
                // Queues a page jump to the source slot, which Update applies. It then opens the
                // preview with the command and the locks, and focuses the source slot if it
                // exists.
                LocateSlot(cmdTemp.iIdxSrc);
                DlgElmEatPreview.Create(Unit.goTemp, ref cmdTemp, cmdNewLocked);
                ElmSlot slot;

                if (dictSlots.TryGetValue((ElmKey)cmdTemp.iIdxSrc, out slot))
                {
                    slot.Focus();
                }
            }
            else
            {
                Toast.Show("没有可以吞噬的纹章或者微粒");
            }
        }
        else
        {
            // No item could serve as the source, so an error toast is shown from the item-failure
            // table.
            Toast.Error(GSTR.dictErrorInfo, ENUM_UseItemFail.EUI_ELM_NO_EAT);
        }
    }

    #endregion

    void OnButtonFlagUpgrade()
    {
        G_Building buildingBase;
        buildingBase = new G_Building();
        // The flag building's data supplies the master grade required to open or upgrade flags.
        ScriptInfo.GetBuildingData((int)BUILDING.FLAG, ref buildingBase);

        var dataMaster = PlayerData.MyData.GetData<CMD_G_MasterData>();
        if (dataMaster.iGrade >= buildingBase.iMasterGrade)
        {
            int nFlagType = getFlagType();
            var dataFlag = PlayerData.MyData.GetData<CMD_G_BattleFlag>((int)CMD_GAME.SUB_G_FLAG, nFlagType);
            // A next-level record with iLevel above 0 means another level exists. Otherwise the
            // top-level toast is shown.
            if (ElmPowerStructs.GetBattleFlag(dataFlag.iLevel + 1).iLevel > 0)
            {
                DlgBattleFlagUpgrade.Show(pnDlg.gameObject, nFlagType, dataFlag.iLevel + 1);
            }
            else
            {
                Toast.Show("战旗已达到最高等级！");
            }
        }
        else
        {
            Toast.Show(string.Format("需要领主等级达到{0}", buildingBase.iMasterGrade));
        }
    }

    /// <summary>
    /// 一键吞噬按钮点击事件
    /// </summary>
    void OnButtonEatAll()
    {
        DoEatAll();
    }

    /// <summary>
    /// Besides setting the sort interval, this value is the divisor UnitID2FlagID applies to unit
    /// IDs above 999.
    /// </summary>
    public const int SortInterval = 10; // 整理间隔
    /// <summary>
    /// Seconds left in the sort cooldown; any value below 1 means sorting is allowed.
    /// </summary>
    int sortDura = 0;

    void CountSortDuration()
    {
        // Runs once a second through InvokeRepeating from OnButtonSort and updates the button
        // caption.
        UILabel label = btnSort.GetComponentInChildren<UILabel>();
        sortDura--;

        if (sortDura < 1)
        {
            // CancelInvoke with no argument stops every pending Invoke on this component, which
            // ends the countdown.
            CancelInvoke();

            GlobalMethod.SetImageButtonSkin(btnSort, "bt_lan", "bt_lan", "bt_cheng");
            label.text = "整 理";
        }
        else
        {
            label.text = "整理(" + sortDura + ")";
        }
    }

    void OnButtonSort()
    {
        if (sortDura < 1)
        {
            // The tick at 0 s takes this to 9, and the following ticks count down to 0. The tick
            // that reaches 0 restores the button about nine seconds after the click.
            sortDura = 10;

            GlobalMethod.SetImageButtonSkin(btnSort, "bt_hui", "bt_hui", "bt_hui");

            // The sort request goes to the server right away; the cooldown only limits how often
            // the button can send it.
            ElmPowerEventSender.Sender.SendMessage(new CMD_G_SortBag() { dwUserID = PlayerData.MyData.UserID }, CMD_GAME.SUB_G_SORT_BAG);

            InvokeRepeating("CountSortDuration", 0f, 1);
        }
        else
        {
            Toast.Show("请稍后再进行此操作");
        }
    }

    void OnButtonConfirm()
    {
        try
        {
            // FocusSlot is the eater chosen through EnterEatMode. Both this failure and an empty
            // selection throw ToastException, which the catch turns into a toast.
            if (!ElmSlot.FocusSlot)
            {
                throw new ToastException("请至少选择一个纹章或者微粒进行吞噬！");
            }

            CMD_G_EatSomeElm cmdTemp;
            cmdTemp = new CMD_G_EatSomeElm();
            cmdTemp.dwUserID = PlayerData.MyData.UserID;
            cmdTemp.iIdxSrc = ElmSlot.FocusSlot.Obj.Data.iIndex;
            cmdTemp.arrayDst = new ElmKey[60];

            int n = 0;
            foreach (var v in dictSlots.Values)
            {
                // Only slots that EnterEatMode marked as checkable and that the player then
                // checked become targets.
                if (v.isCheckable && v.isChecked)
                {
                    cmdTemp.arrayDst[n++] = v.Obj.Data.iIndex;
                }
            }

            if (n == 0)
            {
                throw new ToastException("请至少选择一个纹章或者微粒进行吞噬！");
            }

            DlgElmEatPreview.Create(Unit.goTemp, ref cmdTemp, cmdTemp);
        }
        catch (ToastException te)
        {
            te.Handle();
        }
    }

    // OnButtonCancel
    void OnButtonCancel()
    {
        // Passing null leaves eat mode: buttons revert, checks are cleared and the focus is
        // dropped.
        EnterEatMode(null);
    }

    void OnButtonDetail(GameObject go, bool selected)
    {
        goDetail.SetActive(selected);
    }

    #region 战旗相关

    void InsertSlot(int index, int pos, bool bActivate)
    {
        // Creation finishes in a callback, so the slot is positioned and added to dictSlots only
        // when the callback runs. Dictionary.Add throws if that index is already present.
        Slot<Item, CMD_G_ItemData>.Create<ElmSlot>(pnElms.gameObject, "DynamicPrefabs/UIUnit/ElmSlot", (s) =>
        {
            ElmSlot slot = s as ElmSlot;
            slot.elmIndex = index;
            slot.name = "ElmSlot" + index;
            slot.bActivate = bActivate;
            AlignSlot(slot, pos);
            dictSlots.Add(index, slot);
        });
    }

    // 对齐中
    void AlignSlot(ElmSlot slot, int idx)
    {
        // Example: position 13 is on page 1, so x = 10 + 292 + (13 % 4) * 68 = 370 and y = -(13 %
        // 12 / 4) * 68 = 0. Position 6 is on page 0 at x = 146, y = -68.
        int page = idx / 12;
        float offset = 292f;
        float baseV = page * offset;
        slot.transform.localPosition = new Vector3(LEFT_GAP + baseV + (idx % 4) * 68, -(idx % 12 / 4) * 68, slot.transform.localPosition.z);
    }

    void UpdateFlag()
    {
        // 战旗等级
        int nFlagType = getFlagType();
        // No army is selected, so the flag panel keeps its current state.
        if (nFlagType == 0)
        {
            return;
        }

        var dataFlag = PlayerData.MyData.GetData<CMD_G_BattleFlag>((int)CMD_GAME.SUB_G_FLAG, nFlagType);

        var dataFlagBase = ElmPowerStructs.GetBattleFlag(dataFlag.iLevel);

        // Level 0 means the flag is not opened yet.
        if (dataFlag.iLevel > 0)
        {
            spFlag.color = Color.white;
            spFlag.spriteName = "win_qizhi" + dataFlag.iLevel;
            spFlag.MakePixelPerfect();
            lbLevel.text = "LV." + dataFlag.iLevel;
            // The factor is shown as a percent, so an fSlotFator of 0.15 reads as 15.
            lbFlagGrade.text = string.Format("战旗等级 Lv{0}\n[FFC001](纹章加成增加{1}%)[-]", dataFlag.iLevel, dataFlagBase.fSlotFator * 100);

            var flagBase = ElmPowerStructs.GetBattleFlag(dataFlag.iLevel + 1);
            if (flagBase.iLevel > 0)
            {
                btnUpgrade.GetComponentInChildren<UILabel>().text = "升 级";
                GlobalMethod.SetImageButtonSkin(btnUpgrade, "bt_lv", "bt_lv", "bt_cheng");
            }
            else
            {
                btnUpgrade.GetComponentInChildren<UILabel>().text = "最高级";
                GlobalMethod.SetImageButtonSkin(btnUpgrade, "bt_lan", "bt_lan", "bt_cheng");
            }

            lbPower.text = "战斗力：" + MasterData.CalcAllElmMarrowFightingPower(nFlagType);

            var dictAttr = MasterData.ResetFightingPower();
            MasterData.CalcAllElmMarrowBattleStatus(dictAttr, nFlagType);
            StringBuilder sbAttr = new StringBuilder();
            foreach (var v in dictAttr)
            {
                // Lists only attributes with a non-zero type and value. Each value is scaled by
                // the flag's slot factor before formatting.
                if (v.Key != 0 && v.Value != 0)
                {
                    string strKey = GWord.dictAttrType[v.Key];
                    string strValue = EquipmentTip.AttrFormat(v.Key, v.Value * dataFlagBase.fSlotFator, true);
                    sbAttr.AppendFormat("{0}      [00FF00]+{1}[-]\n", strKey, strValue);
                }
            }
            lbFlagAttr.text = sbAttr.ToString();
        }
        else
        {
            spFlag.color = Color.grey;
            lbLevel.text = string.Empty;
            lbFlagGrade.text = "战旗未开启";
            lbPower.text = "战斗力：0";
            lbFlagAttr.text = string.Empty;

            // Flag types below 99 get the free-open caption, all others the plain open caption.
            if (nFlagType < 99)
            {
                btnUpgrade.GetComponentInChildren<UILabel>().text = "免费开启";
            }
            else
            {
                btnUpgrade.GetComponentInChildren<UILabel>().text = "开 启";
            }

            GlobalMethod.SetImageButtonSkin(btnUpgrade, "bt_hong", "bt_hong", "bt_cheng");
        }

        // Enables flag slots according to the flag level's slot count. With nSlot 3, slots 1–3 are
        // enabled and 4–6 disabled.
        var flagBase1 = ElmPowerStructs.GetBattleFlag(dataFlag.iLevel);
        for (int i = 0; i < listSlotV3.Count; ++i)
        {
            dictSlots[i + 1].Enable(flagBase1.nSlot > i);
        }
    }

    #endregion

    /// <summary>
    /// Builds the window once: army avatars, the six flag slots, the bag grid with placeholders and
    /// four lock slots. It then fills them and selects the master's own army.
    /// </summary>
    protected override IEnumerator InitDisplay()
    {
        var dataMaster = PlayerData.MyData.GetData<CMD_G_MasterData>();

        // Records the bag slot count this build uses; later growth in UpdateDisplay starts from
        // here.
        nSlotNum = dataMaster.iElmSlot;

        // Yields one frame before building.
        yield return 1;

        G_Building buildingBase;
        buildingBase = new G_Building();
        ScriptInfo.GetBuildingData((int)BUILDING.FLAG, ref buildingBase);

        // The lock mark shows whenever the master grade is below the flag building's requirement.
        goMark.SetActive(dataMaster.iGrade < buildingBase.iMasterGrade);
        if (goMark.activeSelf)
        {
            numLockLv.SetValue(buildingBase.iMasterGrade.ToString());
        }

        int n = 0;
        var dictArmy = PlayerData.MyData.GetDict((int)CMD_GAME.SUB_G_ARMY_INFO);
        // One avatar per army entry, stacked 100 pixels apart in enumeration order and named by
        // army ID.
        ArmySlot[] armySlots = AssetBundleLoader.AddChildren<ArmySlot>(pnAvatar.gameObject, "DynamicPrefabs/UIUnit/ArmySlot", dictArmy.Count);

        foreach (CMD_G_ArmyInfo army in dictArmy.Values)
        {
            var slot = armySlots[n];
            slot.AddObj(army);
            slot.name = army.iArmyID.ToString();
            slot.cachedTransform.localPosition = new Vector3(slot.transform.localPosition.x, -n * 100, slot.transform.localPosition.z);
            ++n;
            listArmy.Add(slot);
        }

        // Flag slots are stored in the ElmSlot dictionary, so FlagSlot derives from ElmSlot; keys
        // 1–6 follow list order.
        FlagSlot[] flagSlots = AssetBundleLoader.AddChildren<FlagSlot>(goSlots, "DynamicPrefabs/UIUnit/ElmSlot", listSlotV3.Count);

        for (int i = 0; i < listSlotV3.Count; ++i)
        {
            var slot = flagSlots[i];
            slot.cachedTransform.localPosition = listSlotV3[i];
            slot.elmIndex = i + 1;
            slot.Enable(false);
            slot.name = "FlagSlot" + slot.elmIndex;

            dictSlots.Add(slot.elmIndex, slot);
        }

        // 创建纹章槽
        G_ValueRange vrElm;
        vrElm = new G_ValueRange();
        ScriptInfo.GetValueRange((int)G_ValueRange.ENUM.S_ELM_CAP, ref vrElm);

        int nTotalSlot = 0;
        // Below the capacity cap, four extra placeholder slots follow the real ones. Example:
        // iElmSlot 20 with a higher cap builds 24 slots, 1001–1020 plus four at positions 20–23.
        if (dataMaster.iElmSlot < (int)vrElm.fMaxVal)
        {
            nTotalSlot = dataMaster.iElmSlot + 4;
        }
        else
        {
            nTotalSlot = dataMaster.iElmSlot;
        }

        ElmSlot[] elmSlots = AssetBundleLoader.AddChildren<ElmSlot>(pnElms.gameObject, "DynamicPrefabs/UIUnit/ElmSlot", nTotalSlot);

        for (int i = 0; i < nTotalSlot; ++i)
        {
            int index = 0;
            // Slots beyond the master's count keep index 0 and become disabled placeholders.
            if (i < dataMaster.iElmSlot)
            {
                index = 1000 + i + 1;
            }

            ElmSlot slot = elmSlots[i];
            slot.elmIndex = index;
            slot.name = "ElmSlot" + index;
            slot.bActivate = index == 0 ? false : true;
            AlignSlot(slot, i);
            if (slot.bActivate)
            {
                // Guards against adding a key that is already present, since Dictionary.Add would
                // throw.
                if (!dictSlots.ContainsKey(index))
                {
                    dictSlots.Add(index, slot);
                }
            }
            else
            {
                slot.Enable(false);
                listUnactive.Add(slot);
            }
        }

        switchablePanel.ResetPosition();

        // 四格锁定槽
        ItemSlot[] lockSlots = AssetBundleLoader.AddChildren<ItemSlot>(goLock, "DynamicPrefabs/UIUnit/ElmSlot", 4);
        // Four lock display slots in a row, with their check marks hidden.
        for (int i = 0; i < 4; ++i)
        {
            var slot = lockSlots[i];
            slot.name = "ItemSlot" + (i + 1);
            slot.cachedTransform.localPosition = lockV3 + new Vector3(68 * i, 0, 0);
            slot.cachedTransform.Find("check").gameObject.SetActive(false);
        }

        // The full item dictionary goes through UpdateDisplay's dictionary branch, which clears
        // every slot and refills it.
        UpdateDisplay(PlayerData.MyData.GetDict((int)CMD_GAME.SUB_G_ELM));

        // Army slots are named by army ID, so this clicks the avatar of the master's own
        // occupation and selects that army's flag.
        pnAvatar.cachedTransform.Find(dataMaster.iOccupation.ToString()).gameObject.SendMessage("OnClick");

        // Applies a page jump requested before the build finished, using the same arithmetic as
        // Update.
        if (LocateIndex >= 0)
        {
            Debug.Log("LocateIndex " + LocateIndex);
            int slotIdx = LocateIndex == 0 ? 1000 + nSlotNum + 1 : LocateIndex;

            switchablePanel.SwitchToPage((slotIdx - 1000) / 12);

            LocateIndex = -1;
        }

        GuideArrow.Continue();
    }

    public override void ShowItemTip(System.Object obj)
    {
        // Handles two cases: an army click switches the shown flag, and an item click during eat
        // mode may warn about quality.
        Army army = obj as Army;
        if (army)
        {
            var slot = army.cachedTransform.parent.GetComponent<ArmySlot>();
            if (Unit.goPressed)
            {
                Unit.goPressed.Toggle(false);
            }

            // bActivate is false while the eat source sits on a flag (see EnterEatMode), and
            // switching armies is then refused.
            if (slot && slot.bActivate)
            {
                if (army.Data.iArmyID == TownMain.GetMasterInfo().iOccupation)
                {
                    lbName.text = TownMain.MasterName;
                }
                else
                {
                    var baseArmy = new G_Army();
                    ScriptInfo.GetArmyBase(army.Data.iArmyID, ref baseArmy);
                    lbName.text = Converter.Bytes2String(baseArmy.cArmyName);
                }

                UpdateFlag();

                var dictElm = PlayerData.MyData.GetDict((int)CMD_GAME.SUB_G_ELM);
                for (int i = 0; i < listSlotV3.Count; ++i)
                {
                    System.ValueType value;
                    // Flag items are stored under encoded keys. Example: army 1234 maps to flag
                    // 123, and slot 2 becomes (123 << 16) + 2 = 8060930.
                    if (dictElm.TryGetValue(ElmWndPower.EncodeElmIndex(army.Data.iArmyID, i + 1), out value))
                    {
                        dictSlots[i + 1].AddObj((CMD_G_ItemData)value);
                    }
                    else
                    {
                        dictSlots[i + 1].RemoveObj();
                    }
                }
            }
            else
            {
                Toast.Show("战旗上的纹章进入了吞噬模式，禁止切换战旗");
            }
        }

        var elm = obj as Item;
        // btnConfirm is visible only in eat mode.
        if (elm is Item && btnConfirm.gameObject.activeSelf)
        {
            var slot = elm.cachedTransform.parent.GetComponent<ElmSlot>();
            // A slot that is neither checkable nor the focused eater could not be eaten, so the
            // warning is shown.
            if (!slot.isCheckable && slot != ElmSlot.FocusSlot)
            {
                Toast.Show("不能吞噬品质更高的纹章");
            }
        }
    }

    /// <summary>
    /// Dispatches on the runtime type of obj; several branches may apply. It always refreshes the
    /// flag first and ends by growing the bag grid if needed.
    /// </summary>
    public override void UpdateDisplay(System.Object obj)
    {
        UpdateFlag();

        if (obj is CMD_G_ItemData)
        {
            CMD_G_ItemData cmdResult = (CMD_G_ItemData)obj;
            // Any index above 1000, including encoded flag indices, is decoded to its low 16 bits
            // and looked up with the indexer, so that slot must exist. An iID or count of 0
            // empties it.
            if (cmdResult.iIndex > 1000) // 非战旗纹章槽
            {
                if (cmdResult.iID == 0 || cmdResult.iCount == 0)
                {
                    dictSlots[ElmWndPower.DecodeElmIndex(cmdResult.iIndex)].RemoveObj();
                }
                else
                {
                    dictSlots[ElmWndPower.DecodeElmIndex(cmdResult.iIndex)].AddObj(cmdResult);
                }
            }
        }

        if (obj is CMD_G_ElmAttr)
        {
            CMD_G_ElmAttr cmdResult = (CMD_G_ElmAttr)obj;

            var dictElm = PlayerData.MyData.GetDict((int)CMD_GAME.SUB_G_ELM);
            foreach (CMD_G_ItemData v in dictElm.Values)
            {
                // Only the first item whose key matches the attribute update is refreshed and gets
                // the effect.
                if ((long)v.key == cmdResult.key)
                {
                    int index = ElmWndPower.DecodeElmIndex(v.iIndex);
                    if (dictSlots[index].Obj)
                    {
                        dictSlots[index].Obj.Refresh();
                    }

                    // 添加特效
                    GlobalMethod.CreateEffectAnimation(dictSlots[index].gameObject, "DynamicPrefabs/UIEffects/ui_4018", "4018_", true, 1.25f);
                    break;
                }
            }
        }

        CMD_G_ItemData[] array = obj as CMD_G_ItemData[];
        if (array != null)
        {
            foreach (CMD_G_ItemData element in array)
            {
                ElmSlot slot;
                // TryGetValue skips items whose slot is not built yet.
                if (dictSlots.TryGetValue(ElmWndPower.DecodeElmIndex(element.iIndex), out slot))
                {
                    if (element.iID == 0 || element.iCount == 0)
                    {
                        slot.RemoveObj();
                    }
                    else
                    {
                        slot.AddObj(element);
                    }
                }
            }
        }

        var dict = obj as Dictionary<long, System.ValueType>;
        if (dict != null)
        {
            // A full dictionary replaces everything, so every slot is emptied first.
            foreach (var v in dictSlots.Values)
            {
                v.RemoveObj();
            }

            int flag = getFlagType();
            foreach (CMD_G_ItemData cmdItem in dict.Values)
            {
                int type = ElmWndPower.GetFlagTypeByIndex(cmdItem.iIndex);
                // Type 0 marks bag items. Flag items are shown only when they belong to the
                // currently selected flag.
                if (type == 0 || type == flag)
                {
                    ElmSlot slot;
                    if (dictSlots.TryGetValue(ElmWndPower.DecodeElmIndex(cmdItem.iIndex), out slot))
                    {
                        slot.AddObj(cmdItem);
                        slot.isLock = slot.isLock;
                    }
                }
            }
        }

        var dataMaster = PlayerData.MyData.GetData<CMD_G_MasterData>(1);
        // When the master gained slots, new ones are created at the next grid positions. Example:
        // going from 20 to 24 inserts 1021–1024 at positions 20–23.
        if (nSlotNum < dataMaster.iElmSlot)
        {
            for (int i = nSlotNum; i < dataMaster.iElmSlot; ++i)
            {
                int index = 1000 + i + 1;
                InsertSlot(index, i, true);
            }

            G_ValueRange vrElm;
            vrElm = new G_ValueRange();
            ScriptInfo.GetValueRange((int)G_ValueRange.ENUM.S_ELM_CAP, ref vrElm);
            // While still below the cap, placeholders move to follow the new slots. Once the cap
            // is reached they are hidden.
            if (dataMaster.iElmSlot < (int)vrElm.fMaxVal)
            {
                for (int i = 0; i < listUnactive.Count; ++i)
                {
                    AlignSlot(listUnactive[i], dataMaster.iElmSlot + i);
                }
            }
            else
            {
                for (int i = 0; i < listUnactive.Count; ++i)
                {
                    listUnactive[i].gameObject.SetActive(false);
                }
            }

            nSlotNum = dataMaster.iElmSlot;

            switchablePanel.Refresh();
        }
    }

    public void EnterEatMode(Item elm)
    {
        // For a real item, entering eat mode is refused when its next level has no upgrade data.
        // The buttons then stay as they are.
        if (elm)
        {
            var dataAttr = PlayerData.MyData.GetData<CMD_G_ElmAttr>((int)CMD_GAME.SUB_G_POWER_ATTR, (long)elm.Data.key);
            var baseMarrow = ElmPowerStructs.GetElmMarrow(elm.Data.iID);
            G_ElmUpgrade stUpgrade;
            stUpgrade = new G_ElmUpgrade();
            if (ElmPowerStructs.G_GetElmUpgrade(baseMarrow.iRule, dataAttr.iLevel + 1, ref stUpgrade) == 0)
            {
                Toast.Show("纹章等级到达上限");
                return;
            }
        }

        // Eat mode swaps Eat All and Sort for Confirm and Cancel; a null elm reverses this.
        btnEatAll.gameObject.SetActive(!elm); //按钮
        btnSort.gameObject.SetActive(!elm); //按钮
        btnCancel.gameObject.SetActive(elm); //按钮
        btnConfirm.gameObject.SetActive(elm); //按钮

        int icheckable = 0;

        foreach (var kv in dictSlots)
        {
            // Keys above 100 leave out the flag slots 1–6. Locked, empty and self slots are
            // skipped.
            if (kv.Key > 100
                && !kv.Value.isLock //没有被锁定的位置
                && kv.Value.Obj //存在纹章
                && kv.Value.Obj != elm
                )
            {
                if (elm)
                {
                    // The chosen item decides whether each other item can be eaten. The count of
                    // eatable items decides whether the eater gets focus.
                    kv.Value.isCheckable = elm.TryEat(kv.Value.Obj);
                    if (kv.Value.isCheckable)
                    {
                        icheckable++;
                    }
                }
                else
                {
                    kv.Value.isChecked = false;
                    kv.Value.isCheckable = false;
                }
            }
        }

        if (elm)
        {
            if (icheckable > 0)
            {
                elm.cachedTransform.parent.GetComponent<ElmSlot>().Focus();
            }
            else
            {
                Toast.Show("没有可以吞噬的纹章或者微粒");
            }
        }
        else
        {
            ElmSlot.UnFocus();
        }

        foreach (var v in listArmy)
        {
            // While the eater is a bag item (index below 65536), armies stay switchable. An eater
            // mounted on a flag blocks switching.
            v.bActivate = elm ? elm.Data.iIndex < 65536 : true;
        }
    }

    /// <summary>
    /// 纹章槽位的编号
    /// </summary>
    public ElmSlot GetSlotByIndex(int index)
    {
        ElmSlot slot = null;
        // Accepts a full encoded index. Example: 8060930 decodes to slot 2. Returns null when no
        // slot has that key.
        dictSlots.TryGetValue(DecodeElmIndex((ElmKey)index), out slot);
        return slot;
    }

    /// <summary>
    /// 拖动操作换位置的参考对象
    /// </summary>
    public ElmSlot FindSlotToSwap(ElmSlot slot)
    {
        // Returns null for an empty slot. A bag slot looks for a flag slot, and a flag slot looks
        // for an empty bag slot.
        if (slot.IsEmpty)
        {
            return null;
        }

        var cmd = slot.Obj.Data;
        var info = ElmPowerStructs.GetElmMarrow(cmd.iID);

        if (slot.elmIndex > 1000)//查找下个纹章槽
        {
            foreach (ElmSlot v in dictSlots.Values)
            {                
                // Takes the first activated flag slot met while enumerating that is empty or
                // already holds an item of the same marrow type.
                if (v.elmIndex < 1000 && v.bActivate)
                {
                    if (!v.IsEmpty)
                    {
                        var cmd1 = v.Obj.Data;
                        var info1 = ElmPowerStructs.GetElmMarrow(cmd1.iID);
                        if (info1.iType != info.iType)
                        {
                            continue;
                        }
                    }

                    return v;
                }
            }
        }
        else
        {
            foreach (ElmSlot v in dictSlots.Values)
            {
                // Takes the first activated, empty bag slot met while enumerating.
                if (v.elmIndex > 1000 && v.bActivate && v.IsEmpty)
                {
                    return v;
                }
            }
        }

        return null;
    }

    #region 转换公式
    /// <summary>
    /// -1 means no page jump is pending; Update and InitDisplay consume any other value.
    /// </summary>
    int LocateIndex = -1;   // 前端定位显示纹章槽(ElmSlot)

    // 定位到纹章槽
    public bool LocateSlot(int slotIndex)
    {
        // Returns false for negative indices; those never trigger a jump.
        LocateIndex = slotIndex;
        return LocateIndex >= 0;
    }

    public static ElmKey UnitID2FlagID(ElmKey iType)
    {
        // Example: army ID 1234 becomes flag ID 123, while an ID of 99 or 999 is returned
        // unchanged.
        if (iType > 999)
        {
            iType /= SortInterval;
        }

        return iType;
    }

    /// <summary>
    /// 把完整的纹章编号切出单位数
    /// </summary>
    public static ElmKey DecodeElmIndex(ElmKey iIndex)
    {
        // Keeps the low 16 bits. Example: 8060930 gives 2, and bag index 1005 stays 1005.
        return iIndex & 0xFFFF;
    }

    /// <summary>
    /// 在纹章槽和单位的数字合成完整的数字。
    /// </summary>
    public static ElmKey EncodeElmIndex(ElmKey iType, ElmKey n)
    {
        // Slot numbers below 100 are flag slots and get the flag ID packed above them. Bag indices
        // such as 1005 come back unchanged.
        if (n < 100)
        {
            iType = UnitID2FlagID(iType);       
            ElmKey iIndex = (iType << 16) + n;
            return iIndex;
        }
        else
        {
            return n;
        }
    }

    /// <summary>
    /// 获取纹章的所属战旗插槽号码
    /// </summary>
    public static ElmKey GetFlagTypeByIndex(ElmKey iIndex)
    {
        // Bag indices below 65536 give 0; encoded flag indices give their flag ID.
        return (iIndex >> 16);
    }

    /// <summary>
    /// Returns the index of the first iTID 9 item that matches every non-zero filter, or 0 if none
    /// does. Items on flags are searched too.
    /// </summary>
    public static int GetElmIndex(int iType/*iArmyID*/, int iQuality, int iGrade)
    {
        var dictElm = PlayerData.MyData.GetDict((int)CMD_GAME.SUB_G_ELM);
        var dictAttr = PlayerData.MyData.GetDict((int)CMD_GAME.SUB_G_POWER_ATTR);
        foreach (CMD_G_ItemData v in dictElm.Values)
        {
            var item = Item.GetBase(v.iID);
            if (item.iTID == 9)
            {
                var marrow = ElmPowerStructs.GetElmMarrow(v.iID);
                var attr = (CMD_G_ElmAttr)dictAttr[(long)v.key];

                if (iType == 0 || iType == marrow.iType)
                {
                    if (iQuality == 0 || iQuality == item.iQuality)
                    {
                        if (iGrade == 0 || iGrade == attr.iLevel)
                        {
                            return v.iIndex;
                        }
                    }
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Sums the counts of every item with this iID, on flags and in the bag alike.
    /// </summary>
    public static int GetElmCount(int iID)
    {
        var dictElm = PlayerData.MyData.GetDict((int)CMD_GAME.SUB_G_ELM);
        int k = 0;
        foreach (CMD_G_ItemData v in dictElm.Values)
        {
            if (v.iID == iID)
            {
                k += v.iCount;
            }
        }

        return k;
    }

    // 计算槽位
    public static int CalcEmptySlot()
    {
        var dictElm = PlayerData.MyData.GetDict((int)CMD_GAME.SUB_G_ELM);
        var masterData = PlayerData.MyData.GetData<CMD_G_MasterData>();
        int n = 0;
        // Checks bag indices 1001 up to 1000 + iElmSlot. Example: with 20 slots it checks
        // 1001–1020 and counts those with no item.
        for (int i = 1001; i < 1000 + masterData.iElmSlot + 1; ++i)
        {
            if (!dictElm.ContainsKey(i))
            {
                n++;
            }
        }

        return n;
    }

    #endregion
}
