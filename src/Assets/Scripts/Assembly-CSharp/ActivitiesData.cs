/*
 * Keeps a process-wide registry of active event records built from server updates, each paired
 * with its script definition, plus separate static tables for presents, present description slots,
 * and server-sent overrides of event times and rewards. AddData builds a record from a network
 * update, and the constructor stores that update before looking up the script entry. Later updates
 * for the same record go through UpdateState, which restamps the local time used for countdowns.
 * Status and remaining-count queries combine the network counters with script properties and, for
 * some types, other game systems. The reward helpers read the script reward and fill UI slots, and
 * Clear empties every static table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivitiesData
{
    public const int RED_BAG_ACTIVITY = 0x20;            // 红包 (工人满城跑)
    public const int YEAR_SEVEN_MODEL_ACTIVITY = 0x1f;   // 年夜饭
    public const int HALLOW = 0x21;                      // 万圣节
    /// <summary>
    /// Script-side definition filled in the constructor; if the lookup fails it stays default, so
    /// its type reads as 0.
    /// </summary>
    private G_ActiveEventData m_scrData = default(G_ActiveEventData);
    /// <summary>
    /// Latest network update for this record, replaced wholesale by UpdateState.
    /// </summary>
    private CMD_G_ActiveEventRewardUpdate m_data = default(CMD_G_ActiveEventRewardUpdate);
    /// <summary>
    /// Whole seconds since startup at the last update, subtracted from the current time in
    /// GetCompeletLeftTime to age the server counter locally.
    /// </summary>
    private int m_iSaveTime = 0;
    /// <summary>
    /// Open/close status and countdown, reset from the network fields on every UpdateState.
    /// </summary>
    private ActivityStatusControl m_openStatus = new ActivityStatusControl();
    /// <summary>
    /// Maps an integer key to an icon sprite name; keys 25 and 26 have no entry, so callers must
    /// handle a failed lookup for them.
    /// </summary>
    public static Dictionary<int, string> ACTIVITY_ICON_NAME = new Dictionary<int, string>
    {
        { 1, "sys_31" },
        { 2, "sys_21" },
        { 3, "sys_32" },
        { 4, "sys_21" },
        { 5, "sys_21" },
        { 6, "sys_21" },
        { 7, "sys_21" },
        { 8, "sys_21" },
        { 9, "sys_21" },
        { 10, "sys_21" },
        { 11, "sys_21" },
        { 12, "sys_21" },
        { 13, "sys_21" },
        { 14, "sys_21" },
        { 15, "sys_21" },
        { 16, "sys_21" },
        { 17, "sys_21" },
        { 18, "sys_21" },
        { 19, "sys_21" },
        { 20, "sys_27" },
        { 21, "sys_24" },
        { 22, "sys_29" },
        { 23, "sys_25" },
        { 24, "sys_26" },
        { 29, "sys_17" },
        { 0x1b, "sys_33" },
        { 0x1c, "sys_33" },
        { 30, "sys_33" },
        { 0x1f, "sys_33" },
        { 0x20, "sys_33" },
        { 0x21, "sys_33" },
        { 0x22, "sys_34" },
        { 0x23, "sys_33" }
    };
    /// <summary>
    /// Types allowed only one record at a time: AddData removes every existing record of such a
    /// type before adding the new one.
    /// </summary>
    private static List<int> ONE_TYPE_ONE_ACTIVITY = new List<int> { 0x1f, 0x20, 0x21, 0x23 };
    /// <summary>
    /// Presents keyed by iIndex; entries are overwritten rather than deleted by DeleteOne.
    /// </summary>
    private static Dictionary<int, CMD_G_Present> m_presentData = new Dictionary<int, CMD_G_Present>();
    private static Dictionary<int, CMD_G_PresentDesc> m_presentDesc = new Dictionary<int, CMD_G_PresentDesc>();
    /// <summary>
    /// Page number to slot id, with pages numbered from 1 in the order each slot id first arrives.
    /// </summary>
    private static Dictionary<int, int> m_presentPageSlot = new Dictionary<int, int>();
    /// <summary>
    /// Main registry of records keyed by active id.
    /// </summary>
    private static Dictionary<int, ActivitiesData> m_activitiesData = new Dictionary<int, ActivitiesData>();
    /// <summary>
    /// Time overrides keyed by type, and below, reward overrides keyed by iAEID; both are only
    /// stored and exposed, never read inside this class.
    /// </summary>
    private static Dictionary<int, ActiveDsc> m_activitiesTimeEx = new Dictionary<int, ActiveDsc>();
    private static Dictionary<int, G_ActiveEventReward> m_activeRewardEx = new Dictionary<int, G_ActiveEventReward>();

    /// <summary>
    /// UpdateState runs first so the network data is present even if the script lookup below fails;
    /// a failed lookup (return 0) is only logged.
    /// </summary>
    public ActivitiesData(CMD_G_ActiveEventRewardUpdate data)
    {
        this.UpdateState(data);
        if (ScriptInfo.GetActiveEvent(data.iActiveID, ref this.m_scrData) == 0)
        {
            Debug.LogError("error id = " + data.iActiveID);
        }
    }

    public int GetActivityType()
    {
        return this.m_scrData.iType;
    }

    /// <summary>
    /// The cost is kept in a float script property and truncated toward zero.
    /// </summary>
    public int GetDiamondCost()
    {
        return (int) this.m_scrData.fProperty2;
    }

    public CMD_G_ActiveEventRewardUpdate GetNetData()
    {
        return this.m_data;
    }

    /// <summary>
    /// Starts from the server status and overrides it for three types: type 27 in status 1 becomes
    /// 2 once VIP is full; type 22 ignores the server entirely and reports 1 while turntable type 1
    /// has time left, else 2 (e.g. server 0 with 30 seconds left gives 1); type 29 follows the
    /// daily status. Every other type returns the server value unchanged.
    /// </summary>
    public int GetCompeleteState()
    {
        int iActiveStatus = this.m_data.iActiveStatus;
        if ((this.m_scrData.iType == 0x1b) && (iActiveStatus == 1))
        {
            if (VIPData.IsVIPFull())
            {
                iActiveStatus = 2;
            }
        }
        else if (this.m_scrData.iType == 0x16)
        {
            TurntableData data = TurntableData.FindTurnTableByType(1);
            if ((data == null) || (data.GetLeftTime() <= 0))
            {
                iActiveStatus = 2;
            }
            else
            {
                iActiveStatus = 1;
            }
        }
        else if (this.m_scrData.iType == 0x1d)
        {
            iActiveStatus = MainUI.Singleton.CalcDailyStatus() ? 1 : 2;
        }
        return iActiveStatus;
    }

    public G_ActiveEventData GetData()
    {
        return this.m_scrData;
    }

    public int GetID()
    {
        return this.m_data.iActiveID;
    }

    /// <summary>
    /// Looks up the reward by the script's iAEID; any return other than 1 is logged but the result
    /// is still returned.
    /// </summary>
    public G_ActiveEventReward GetReward()
    {
        G_ActiveEventReward result = new G_ActiveEventReward() ;

        int iError = ScriptInfo.GetActiveEventReward(this.m_scrData.iAEID, ref result);

        if (iError != 1)
        {
            Debug.LogError("cant get reward :id = " + this.m_scrData.iAEID);
        }
        return result;
    }

    /// <summary>
    /// Returns the removed record, or null when the id was not registered.
    /// </summary>
    public static ActivitiesData Remove(int iID)
    {
        ActivitiesData data = null;
        if (ActivitiesData.m_activitiesData.TryGetValue(iID, out data))
        {
            ActivitiesData.m_activitiesData.Remove(iID);
        }
        return data;
    }

    /// <summary>
    /// Ids are collected first because removing from the dictionary while enumerating its Values
    /// would throw; returns true if at least one record was removed.
    /// </summary>
    public static bool RemoveByType(int iType)
    {
        bool flag = false;
        List<int> list = new List<int>();
        foreach (ActivitiesData data in ActivitiesData.m_activitiesData.Values)
        {
            if (data.GetActivityType() == iType)
            {
                list.Add(data.GetID());
            }
        }
        foreach (int num in list)
        {
            ActivitiesData.m_activitiesData.Remove(num);
            flag = true;
        }
        return flag;
    }

    public static ActivitiesData GetByID(int iID)
    {
        ActivitiesData data = null;
        ActivitiesData.m_activitiesData.TryGetValue(iID, out data);
        return data;
    }

    /// <summary>
    /// bRemove is written only for single-instance types, so the caller's own value survives
    /// otherwise. Dictionary.Add throws if the same active id is already registered, so updates to
    /// an existing id must go through UpdateState instead.
    /// </summary>
    public static ActivitiesData AddData(CMD_G_ActiveEventRewardUpdate dataParam, ref bool bRemove)
    {
        ActivitiesData data = new ActivitiesData(dataParam);
        int activityType = data.GetActivityType();
        if (ONE_TYPE_ONE_ACTIVITY.Contains(activityType))
        {
            bRemove = RemoveByType(activityType);
        }
        ActivitiesData.m_activitiesData.Add(dataParam.iActiveID, data);
        return data;
    }

    public void UpdateState(CMD_G_ActiveEventRewardUpdate dataParam)
    {
        this.m_data = dataParam;
        this.m_iSaveTime = (int) Time.realtimeSinceStartup;
        // The integer time status is cast straight to the enum together with the server's time
        // value.
        this.m_openStatus.SetStatus((ActivityStatusControl.E_Status) dataParam.iTimeStatus, dataParam.iTime);
    }

    /// <summary>
    /// Script target minus server progress minus seconds elapsed since the last update; e.g. target
    /// 300, progress 100, saved at 50 s, now 80 s gives 300 - 100 - 30 = 170. The result can go
    /// negative.
    /// </summary>
    public int GetCompeletLeftTime()
    {
        return ((this.m_scrData.iProperty1 - this.m_data.iActiveQuanity) - ((int) Time.realtimeSinceStartup - this.m_iSaveTime));
    }

    public ActivityStatusControl.E_Status GetOpenStatus()
    {
        return this.m_openStatus.GetStatus();
    }

    public long GetStatusTime()
    {
        return this.m_openStatus.GetLeftTime();
    }

    /// <summary>
    /// Remaining count: type 32 caps at the master's maximum worker count, type 31 at a fixed 4,
    /// others at script property 1; e.g. cap 5 with progress 2 gives 3.
    /// </summary>
    public int GetLeftTimes()
    {
        if (this.m_scrData.iType == 0x20)
        {
            return TownMain.GetMasterInfo().iMaxWorker - this.m_data.iActiveQuanity;
        }
        if (this.m_scrData.iType == 0x1f)
        {
            return (4 - this.m_data.iActiveQuanity);
        }
        return (this.m_scrData.iProperty1 - this.m_data.iActiveQuanity);
    }

    public int GetProgress()
    {
        return this.m_data.iActiveQuanity;
    }

    /// <summary>
    /// Empties all six static tables; record instances already held by callers remain usable but
    /// are no longer findable.
    /// </summary>
    public static void Clear()
    {
        ActivitiesData.m_activitiesData.Clear();
        ActivitiesData.m_activitiesTimeEx.Clear();
        ActivitiesData.m_presentData.Clear();
        ActivitiesData.m_presentDesc.Clear();
		ActivitiesData.m_presentPageSlot.Clear();
        ActivitiesData.m_activeRewardEx.Clear();
    }

    /// <summary>
    /// Appends to the caller's list without clearing it, in dictionary enumeration order.
    /// </summary>
    public static void GetDataByType(int iType, List<ActivitiesData> dataList)
    {
        foreach (ActivitiesData data in ActivitiesData.m_activitiesData.Values)
        {
            if (data.m_scrData.iType == iType)
            {
                dataList.Add(data);
            }
        }
    }

    /// <summary>
    /// Stops at the first record of the type; false when none exists.
    /// </summary>
    public static bool HasTypeActivity(int iType)
    {
        bool flag = false;
        foreach (ActivitiesData data in ActivitiesData.m_activitiesData.Values)
        {
            if (data.m_scrData.iType == iType)
            {
                flag = true;
                break;
            }
        }
        return flag;
    }

    public static bool HasActivity()
    {
        return (ActivitiesData.m_activitiesData.Count > 0);
    }

    /// <summary>
    /// data is null when the id is absent.
    /// </summary>
    public static bool TryGetData(int activeID, out ActivitiesData data)
    {
        return ActivitiesData.m_activitiesData.TryGetValue(activeID, out data);
    }

    /// <summary>
    /// A failed type lookup (return 0) is logged and the default-constructed result is returned.
    /// </summary>
    public G_ActiveEventType GetTypeInfo()
    {
        G_ActiveEventType result = new G_ActiveEventType();
        if (ScriptInfo.GetActiveEventType(this.m_scrData.iType, ref result) == 0)
        {
            Debug.LogError("error active type " + this.m_scrData.iType);
        }
        return result;
    }

    /// <summary>
    /// Creates one UI slot per positive reward field in a fixed order: gold, food, XP, talent,
    /// prestige, stamina, diamonds, then up to four props whose id is nonzero and count positive.
    /// Each transform is appended inside its creation callback rather than at the call site.
    /// </summary>
    public List<Transform> SetReward(GameObject parent)
    {
        G_ActiveEventReward reward;
        reward = GetReward();
        List<Transform> m_tr = new List<Transform>();
        if (reward.iGold > 0)
        {
            ResSlot.Create(parent, 1, reward.iGold, (slot) =>
            {
                slot.gameObject.AddComponent<UIDragPanelContents>();
                m_tr.Add(slot.cachedTransform);
            });
        }
        if (reward.iFood > 0)
        {
            ResSlot.Create(parent, 4, reward.iFood, (slot) =>
            {
                slot.gameObject.AddComponent<UIDragPanelContents>();
                m_tr.Add(slot.cachedTransform);
            });
        }
        if (reward.iXP > 0)
        {
            ResSlot.Create(parent, 10, reward.iXP, (slot) =>
            {
                slot.gameObject.AddComponent<UIDragPanelContents>();
                m_tr.Add(slot.cachedTransform);
            });
        }
        if (reward.iTalent > 0)
        {
            ResSlot.Create(parent, 6, reward.iTalent, (slot) =>
            {
                slot.gameObject.AddComponent<UIDragPanelContents>();
                m_tr.Add(slot.cachedTransform);
            });
        }
        if (reward.iPrestige > 0)
        {
            ResSlot.Create(parent, 11, reward.iPrestige, (slot) =>
            {
                slot.gameObject.AddComponent<UIDragPanelContents>();
                m_tr.Add(slot.cachedTransform);
            });
        }
        if (reward.iStamina > 0)
        {
            ResSlot.Create(parent, 5, reward.iStamina, (slot) =>
            {
                slot.gameObject.AddComponent<UIDragPanelContents>();
                m_tr.Add(slot.cachedTransform);
            });
        }
        if (reward.iDiamod > 0)
        {
            ResSlot.Create(parent, 2, reward.iDiamod, (slot) =>
            {
                slot.gameObject.AddComponent<UIDragPanelContents>();
                m_tr.Add(slot.cachedTransform);
            });
        }
        if (reward.iPropID1 != 0 && reward.iPropNum1 > 0)
        {
            ItemSlot.Create(parent, 0, reward.iPropID1, reward.iPropNum1, (slot) =>
            {
                slot.gameObject.AddComponent<UIDragPanelContents>();
                m_tr.Add(slot.cachedTransform);
            });
        }
        if (reward.iPropID2 != 0 && reward.iPropNum2 > 0)
        {
            ItemSlot.Create(parent, 0, reward.iPropID2, reward.iPropNum2, (slot) =>
            {
                slot.gameObject.AddComponent<UIDragPanelContents>();
                m_tr.Add(slot.cachedTransform);
            });
        }
        if (reward.iPropID3 != 0 && reward.iPropNum3 > 0)
        {
            ItemSlot.Create(parent, 0, reward.iPropID3, reward.iPropNum3, (slot) =>
            {
                slot.gameObject.AddComponent<UIDragPanelContents>();
                m_tr.Add(slot.cachedTransform);
            });
        }
        if (reward.iPropID4 != 0 && reward.iPropNum4 > 0)
        {
            ItemSlot.Create(parent, 0, reward.iPropID4, reward.iPropNum4, (slot) =>
            {
                slot.gameObject.AddComponent<UIDragPanelContents>();
                m_tr.Add(slot.cachedTransform);
            });
        }
        return m_tr;
    }

    /// <summary>
    /// Fills at most iTotalSlot entries across both arrays: resources go into propItems first, then
    /// props into itemSlots, sharing one counter. E.g. iTotalSlot 3 with gold, XP and two props:
    /// gold and XP take propItems 0 and 1, prop 1 takes itemSlots 0, prop 2 is dropped, and all
    /// later entries of both arrays are destroyed.
    /// </summary>
    public void SetReward(int iTotalSlot, PropItem[] propItems, ItemSlot[] itemSlots)
    {
        int num = 60;
        G_ActiveEventReward reward = this.GetReward();
        int num2 = 0;
        int num3 = 0;
        // One value is reused for every resource slot, overwriting type, id and count before each
        // call.
        G_NomalValue sTValue = new G_NomalValue();
        if (((num3 < propItems.Length) && (reward.iGold > 0)) && (num2 < iTotalSlot))
        {
            sTValue.iType = 1;
            sTValue.iID = 1;
            sTValue.iCount = reward.iGold;
            propItems[num3++].SetInfoNew(sTValue, num, num, string.Empty, true);
            num2++;
        }
        if (((num3 < propItems.Length) && (reward.iFood > 0)) && (num2 < iTotalSlot))
        {
            sTValue.iType = 1;
            sTValue.iID = 4;
            sTValue.iCount = reward.iFood;
            propItems[num3++].SetInfoNew(sTValue, num, num, string.Empty, true);
            num2++;
        }
        if (((num3 < propItems.Length) && (reward.iXP > 0)) && (num2 < iTotalSlot))
        {
            sTValue.iType = 1;
            sTValue.iID = 10;
            sTValue.iCount = reward.iXP;
            propItems[num3++].SetInfoNew(sTValue, num, num, string.Empty, true);
            num2++;
        }
        if (((num3 < propItems.Length) && (reward.iTalent > 0)) && (num2 < iTotalSlot))
        {
            sTValue.iType = 1;
            sTValue.iID = 6;
            sTValue.iCount = reward.iTalent;
            propItems[num3++].SetInfoNew(sTValue, num, num, string.Empty, true);
            num2++;
        }
        if (((num3 < propItems.Length) && (reward.iPrestige > 0)) && (num2 < iTotalSlot))
        {
            sTValue.iType = 1;
            sTValue.iID = 12;
            sTValue.iCount = reward.iPrestige;
            propItems[num3++].SetInfoNew(sTValue, num, num, string.Empty, true);
            num2++;
        }
        if (((num3 < propItems.Length) && (reward.iStamina > 0)) && (num2 < iTotalSlot))
        {
            sTValue.iType = 1;
            sTValue.iID = 5;
            sTValue.iCount = reward.iStamina;
            propItems[num3++].SetInfoNew(sTValue, num, num, string.Empty, true);
            num2++;
        }
        if (((num3 < propItems.Length) && (reward.iDiamod > 0)) && (num2 < iTotalSlot))
        {
            sTValue.iType = 1;
            sTValue.iID = 2;
            sTValue.iCount = reward.iDiamod;
            propItems[num3++].SetInfoNew(sTValue, num, num, string.Empty, true);
            num2++;
        }
        // Destroys and nulls every propItems entry past the filled ones, so the caller's array is
        // changed; entries already null are skipped.
        while (num3 < propItems.Length)
        {
            if (propItems[num3] != null)
            {
                UnityEngine.Object.Destroy(propItems[num3].gameObject);
                propItems[num3] = null;
            }
            num3++;
        }
        // num2 carries over from the resource pass, so props only get the slots resources left
        // unused.
        int index = 0;
        CMD_G_ItemData data = new CMD_G_ItemData();
        if ((((index < itemSlots.Length) && (reward.iPropID1 != 0)) && ((reward.iPropNum1 > 0) && (num2 < iTotalSlot))))
        {
            data.iID = reward.iPropID1;
            data.iCount = reward.iPropNum1;
            itemSlots[index++].AddObj(data, null);
            num2++;
        }
        if ((((index < itemSlots.Length) && (reward.iPropID2 != 0)) && ((reward.iPropNum2 > 0) && (num2 < iTotalSlot))))
        {
            data.iID = reward.iPropID2;
            data.iCount = reward.iPropNum2;
            itemSlots[index++].AddObj(data, null);
            num2++;
        }
        if ((((index < itemSlots.Length) && (reward.iPropID3 != 0)) && ((reward.iPropNum3 > 0) && (num2 < iTotalSlot))))
        {
            data.iID = reward.iPropID3;
            data.iCount = reward.iPropNum3;
            itemSlots[index++].AddObj(data, null);
            num2++;
        }
        if ((((index < itemSlots.Length) && (reward.iPropID4 != 0)) && ((reward.iPropNum4 > 0) && (num2 < iTotalSlot))))
        {
            data.iID = reward.iPropID4;
            data.iCount = reward.iPropNum4;
            itemSlots[index++].AddObj(data, null);
            num2++;
        }
        // Same cleanup for itemSlots entries past the filled ones.
        while (index < itemSlots.Length)
        {
            if (itemSlots[index] != null)
            {
                UnityEngine.Object.Destroy(itemSlots[index].gameObject);
                itemSlots[index] = null;
            }
            index++;
        }
    }

    /// <summary>
    /// Among type 21 records, returns the first completed one; otherwise the first open one whose
    /// prerequisite id in fProperty2 is 0 or whose prerequisite record reports state 2. A
    /// prerequisite id not in the registry is logged and that candidate skipped. Returns null when
    /// nothing qualifies.
    /// </summary>
    public static ActivitiesData FindCurOnlineGift()
    {
        ActivitiesData data = null;
        List<ActivitiesData> dataList = new List<ActivitiesData>();
        ActivitiesData.GetDataByType(0x15, dataList);
        G_ActiveEventData item = new G_ActiveEventData();
        foreach (ActivitiesData data3 in dataList)
        {
            ENUM_ActiveStatus compeleteState = (ENUM_ActiveStatus) data3.GetCompeleteState();
            if (compeleteState == ENUM_ActiveStatus.ACTIVE_COMPLETED)
            {
                data = data3;
                break;
            }
            if (compeleteState == ENUM_ActiveStatus.ACTIVE_HAS_OPEN)
            {
                item = data3.GetData();
                if ((int) item.fProperty2 == 0)
                {
                    data = data3;
                    break;
                }
                ActivitiesData data4 = null;
                if (!ActivitiesData.TryGetData((int) item.fProperty2, out data4))
                {
                    Debug.LogError("error activity id = " + item.fProperty2);
                    continue;
                }
                if (data4.GetCompeleteState() == 2)
                {
                    data = data3;
                    break;
                }
            }
        }
        return data;
    }

    /// <summary>
    /// Picks the first record in state 1; failing that the first in state 0; failing that the last
    /// record in the list; null only when no record has the type. E.g. states [2, 0, 2] return the
    /// second record, states [2, 2] the last.
    /// </summary>
    public static ActivitiesData GetCurDataByType(int iType)
    {
        List<ActivitiesData> list = new List<ActivitiesData>();
        ActivitiesData.GetDataByType(iType, list);
        ActivitiesData data = null;
        ActivitiesData data2 = null;
        if (list.Count != 0)
        {
            foreach (ActivitiesData data3 in list)
            {
                if (data3.GetCompeleteState() == 1)
                {
                    data = data3;
                    break;
                }
                if ((data2 == null) && (data3.GetCompeleteState() == 0))
                {
                    data2 = data3;
                }
            }
            if (data == null)
            {
                if (data2 == null)
                {
                    data = list[list.Count - 1];
                }
                else
                {
                    data = data2;
                }
            }
        }
        return data;
    }

    /// <summary>
    /// First match in dictionary enumeration order, or null.
    /// </summary>
    public static ActivitiesData GetFirstDataByType(int iType)
    {
        ActivitiesData data = null;
        foreach (ActivitiesData data2 in ActivitiesData.m_activitiesData.Values)
        {
            if (data2.GetActivityType() == iType)
            {
                data = data2;
                break;
            }
        }
        return data;
    }

    /// <summary>
    /// Returns the first record whose state is not 2, else the last in the list, or null for an
    /// empty list.
    /// </summary>
    public static ActivitiesData GetCurChargeData(List<ActivitiesData> dataList)
    {
        ActivitiesData data = null;
        if (dataList.Count != 0)
        {
            foreach (ActivitiesData data2 in dataList)
            {
                if (data2.GetCompeleteState() != 2)
                {
                    data = data2;
                    break;
                }
            }
            if (data == null)
            {
                data = dataList[dataList.Count - 1];
            }
        }
        return data;
    }

    /// <summary>
    /// Each present is added through the single-item overload, so later duplicates of an index
    /// replace earlier ones.
    /// </summary>
    public static void AddPresentData(CMD_G_Present[] presets)
    {
        foreach (CMD_G_Present present in presets)
        {
            AddPresentData(present);
        }
    }

    /// <summary>
    /// Remove then Add replaces any present already stored under the same index.
    /// </summary>
    public static void AddPresentData(CMD_G_Present present)
    {
        ActivitiesData.m_presentData.Remove(present.iIndex);
        ActivitiesData.m_presentData.Add(present.iIndex, present);
    }

    public static void AddPresentDesc(CMD_G_PresentDesc[] desc)
    {
        foreach (CMD_G_PresentDesc presentDesc in desc)
        {
            AddPresentDesc(presentDesc);
        }
    }

    /// <summary>
    /// The description is replaced, but a slot id gets a page only the first time it is seen, keyed
    /// Count + 1; e.g. slots 7, 3, 7 give pages {1: 7, 2: 3}. ContainsValue scans every page.
    /// </summary>
    public static void AddPresentDesc(CMD_G_PresentDesc desc)
    {
        ActivitiesData.m_presentDesc.Remove(desc.iSLotID);
        ActivitiesData.m_presentDesc.Add(desc.iSLotID, desc);
        if (!ActivitiesData.m_presentPageSlot.ContainsValue(desc.iSLotID))
        {
            m_presentPageSlot.Add(m_presentPageSlot.Count + 1, desc.iSLotID);
        }
    }

    /// <summary>
    /// Marks a present as taken by zeroing dwUID and storing it back instead of removing it, so
    /// hasPresent stops counting it while the index stays valid; an unknown index is only logged.
    /// </summary>
    public static void DeleteOne(int iIndex)
    {
        if (ActivitiesData.m_presentData != null)
        {
            CMD_G_Present present = new CMD_G_Present();
            if (m_presentData.TryGetValue(iIndex, out present))
            {
                present.dwUID = 0;
                AddPresentData(present);
            }
            else
            {
                Debug.LogError("error iIndex id = " + iIndex);
            }
        }
    }

    /// <summary>
    /// Returns the live dictionary, not a copy, so callers see and can alter the stored presents.
    /// </summary>
    public static Dictionary<int, CMD_G_Present> GetPresentsData()
    {
        return ActivitiesData.m_presentData;
    }

    /// <summary>
    /// On a miss the error is logged and TryGetValue has set present to the type's default value,
    /// which is returned.
    /// </summary>
    public static CMD_G_Present GetPresentData(int iIndex)
    {
        CMD_G_Present present = new CMD_G_Present();
        if (!ActivitiesData.m_presentData.TryGetValue(iIndex, out present))
        {
            Debug.LogError("error index = " + iIndex);
        }
        return present;
    }

    /// <summary>
    /// Returns the stored text passed through Converter.RealTrim, or an empty string after logging
    /// when the slot is unknown.
    /// </summary>
    public static string GetPresentDesc(int iSlot)
    {
        CMD_G_PresentDesc presentDesc = new CMD_G_PresentDesc();
        if (!ActivitiesData.m_presentDesc.TryGetValue(iSlot, out presentDesc))
        {
            Debug.LogError("error islot id = " + iSlot);
            return string.Empty;
        }
        return Converter.RealTrim(presentDesc.cDesc);
    }

    /// <summary>
    /// Scans every present and returns a new list holding those in the given slot.
    /// </summary>
    public static List<CMD_G_Present> GetPresentsData(int iSlotID)
    {
        List<CMD_G_Present> list = new List<CMD_G_Present>();
        foreach (CMD_G_Present present in ActivitiesData.m_presentData.Values)
        {
            if (present.iSLotID == iSlotID)
            {
                list.Add(present);
            }
        }
        return list;
    }

    public static Dictionary<int, int> GetPresentsPageSlot()
    {
        return ActivitiesData.m_presentPageSlot;
    }

    /// <summary>
    /// True when any stored present still has a nonzero dwUID; presents cleared by DeleteOne do not
    /// count.
    /// </summary>
    public static bool hasPresent()
    {
        bool flag = false;
        if (ActivitiesData.m_presentData != null)
        {
            foreach (CMD_G_Present present in ActivitiesData.m_presentData.Values)
            {
                if (present.dwUID != 0)
                {
                    flag = true;
                    break;
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Replaces any earlier time override for the same type.
    /// </summary>
    public static void ChangeActivitesTime(ActiveDsc ad)
    {
        ActivitiesData.m_activitiesTimeEx.Remove(ad.iType);
        ActivitiesData.m_activitiesTimeEx.Add(ad.iType, ad);
    }

    /// <summary>
    /// Exposes the live time-override table.
    /// </summary>
    public static Dictionary<int, ActiveDsc> timeDesc
    {
        get
        {
            return ActivitiesData.m_activitiesTimeEx;
        }
    }

    /// <summary>
    /// Replaces any earlier reward override for the same iAEID.
    /// </summary>
    public static void ChangeActivitesReward(G_ActiveEventReward reward)
    {
        ActivitiesData.m_activeRewardEx.Remove(reward.iAEID);
        ActivitiesData.m_activeRewardEx.Add(reward.iAEID, reward);
    }

    /// <summary>
    /// Exposes the live reward-override table.
    /// </summary>
    public static Dictionary<int, G_ActiveEventReward> rewardsEx
    {
        get
        {
            return ActivitiesData.m_activeRewardEx;
        }
    }
}
