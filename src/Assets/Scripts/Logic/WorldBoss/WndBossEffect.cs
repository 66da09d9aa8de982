/*
 * Popup that shows the production effect of the world boss buff. Its wording and colour depend on
 * whether the boss was beaten. CheckBossBuff scans incoming buffs for a matching ID, stores the
 * match in the world boss data and raises a prompt. Create later shows the stored buff and clears
 * the flag.
 */
using UnityEngine;

public class WndBossEffect : PopupWnd
{
    public UILabel labelInfo;
    public UILabel labelEffect;
    public IconValue icon;
    public GameObject buttonConfirm;
    public GameObject buttonExit;

	// Use this for initialization
	void Start ()
    {
        GlobalMethod.RegistObjectMessage(buttonConfirm, gameObject, "ButtonExit", UIButtonMessage.Trigger.OnClick, true);
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    protected override void Init(object param)
    {
        // Creates the shared sub-panel and moves it to z = -1.6, so the icon's tooltip can appear
        // in front of this popup.
        Unit.CreateSubPanel(gameObject);
        Unit.goTemp.transform.position = new Vector3(0, 0, -1.6f);

        base.Init(param);
        // The popup parameter must be a CMD_G_BuffData. The buff's ID leads to a buff item, and
        // that item's ID leads to its base data for the description.
        CMD_G_BuffData buffData = (CMD_G_BuffData)param;
        G_ItemBuff itemData = new G_ItemBuff();
        ScriptInfo.GetItemBuff(buffData.iID, ref itemData);

        G_ItemBase basedata = new G_ItemBase();
        ScriptInfo.GetItemBase(itemData.iID, ref basedata);

        icon.Init(GuideLack.ELackType.ELT_ITEM, itemData.iID, 0);
        bool bFlag = false;
        // A positive first attribute value selects the victory text with a green description;
        // otherwise the defeat text with a red one is shown.
        if (itemData.Attr[0].fValue > 0)
        {
            bFlag = true;
        }

        if (bFlag)
        {
            labelInfo.text = "经过众多玩家的努力，最终击败BOSS。所有玩家的生产建筑都会受到如下影响。";
            labelEffect.text = "[00ff00]" + ChatInput.BytesToString(basedata.szDesc);
        }
        else
        {
            labelInfo.text = "经过众多玩家的努力，最终未能击败BOSS。所有玩家的生产建筑都会受到如下影响。";
            labelEffect.text = "[ff0000]" + ChatInput.BytesToString(basedata.szDesc);
        }
    }

    public static void Show(CMD_G_BuffData buffData)
    {
        Create("DynamicPrefabs/WorldBoss/WndBossEffect", buffData);
    }

    void ButtonExit(GameObject go)
    {
        // A real button object means a user click, so the popup queue advances before closing.
        if (go)
        {
            Dequeue();
        }
        OnClose();
    }

    public static void CheckBossBuff(CMD_G_BuffData[] bufData)
    {
        G_ValueRange buffRange = new G_ValueRange();
        ScriptInfo.GetValueRange(4004, ref buffRange);
        WorldBossMessage.WorldBossDataInit();

        foreach (var buff in bufData)
        {
            // A buff matches when its ID equals the configured range's min or max, each truncated
            // to int.
            if (buff.iID == (int)buffRange.fMinVal || buff.iID == (int)buffRange.fMaxVal)
            {
                WorldBossData bossData = (WorldBossData)PlayerData.GlobalData[(int)E_GlobalData.EGD_WorldBoss];
                bossData.buffData = buff;
                bossData.bBuffer = true;
                GuidePrompt.PromptBossBuff();
                // Only the first matching buff is stored and prompted.
                break;
            }
        }
    }

    public static void Create()
    {
        WorldBossData bossData = (WorldBossData)PlayerData.GlobalData[(int)E_GlobalData.EGD_WorldBoss];
        if (bossData != null)
        {
            Show(bossData.buffData);
            // The flag is cleared after showing, so the same buff is not offered again.
            bossData.bBuffer = false;
        }
    }
}
