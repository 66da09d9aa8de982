/*
 * Builds the end-of-fight reward popup from the reward stored in the world boss global data. It
 * shows the last-hit result and reward, the player's damage and share, and one centred slot per
 * valid reward item. The get button sends the claim request to the server.
 */
using UnityEngine;
using System;
/// <summary>
/// 世界BOSS结束时出现的领取奖励窗口
/// </summary>
public class WndBossReward : PopupWnd
{
    public UILabel labelLastStraw;
    public UILabel labelBattleInfo;
    public GameObject btGet;
    public GameObject btExit;
    public GameObject goLastStraw;
    public GameObject goReward;
    public GameObject goTipsPanel;

    private CMD_G_WorldBossUserInfo userInfo;

    void Start()
    {
        GlobalMethod.RegistObjectMessage(btGet, gameObject, "ButtonGet", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btExit, gameObject, "ButtonExit", UIButtonMessage.Trigger.OnClick, true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    protected override void Init(object param)
    {
        base.Init(param);

        WorldBossData bossData = (WorldBossData)PlayerData.GlobalData[(int)E_GlobalData.EGD_WorldBoss];
        CMD_G_WorldBossActiveReward reward = bossData.reward;

        // A last-hit user ID of 0 means no one landed the final blow, so a widened apology text
        // replaces the last-hit reward.
        if (reward.dwLastUID == 0)
        {
            labelLastStraw.lineWidth = 380;
            labelLastStraw.text = "    很遗憾本次战斗未能击败BOSS，无法获得最后一击奖励。";
        }
        else
        {
            labelLastStraw.text = "本次战斗[00FF00]" + ChatInput.BytesToString(reward.cLastNickName) + "[-]对Boss造成了最后一击。\n他的战队所有成员获得了最后一击奖励:";
            G_BossReward rd = new G_BossReward();
			// The last-hit reward entry is looked up from WorldBossStruct using the arguments 3
			// and 0.
			WorldBossStruct.GetBossReward(3, 0, ref rd);
            WndItemSlot.Create(goLastStraw, 0, rd.iPropID, rd.iPropNum);
        }
        labelBattleInfo.text = "本次战斗共造成" + reward.iHurtValue + "点伤害。\n对Boss总输出[00FF00]" + (reward.fHurtPercent*100).ToString("0.00") + "%[-]\n鉴于你勇敢的战斗你获得了如下奖励：";
        
        int j = 0;
        int num = 0;
        // Positive prop IDs are counted first, so the second pass knows the total needed for
        // centring.
        for(int i=0; i<reward.reward.Length; i++)
        {
            if (reward.reward[i].iPropID > 0)
                num++;
        }
        for (int i = 0; i < reward.reward.Length; i++)
        {
            Debug.Log("prop id = " + reward.reward[i].iPropID);
            if (reward.reward[i].iPropID <= 0)
                continue;
            
            j++;
            int index = j;
            WndItemSlot.Create(goReward, 0, reward.reward[i].iPropID, reward.reward[i].iPropNum, delegate(MSlot slot)
            {
                slot.gameObject.GetComponent<WndItemSlot>().goPanel = goTipsPanel;
                // Slots are centred 80 units apart. With 3 items, positions 1, 2 and 3 land at
                // -80, 0 and 80; with 2 items they land at -40 and 40.
                slot.transform.localPosition = new Vector3((index - (num + 1) / 2.0f) * 80, 0, 0);
            });
        }
    }

    void ButtonGet()
    {
        CMD_G_BossARG send = new CMD_G_BossARG();
        send.dwUserID = PlayerInfo.m_dwGameID;
        // The request carries only the player's game ID, serialised from the struct into bytes.
        byte[] data = Converter.Struct2Bytes(send);
        HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_REWARD);
    }

    void ButtonExit(GameObject go)
    {
        // Only a real button click advances the popup queue before the window closes.
        if (go)
        {
            Dequeue();
        }
        OnClose();
    }

    public static void Show(UnityEngine.Object obj = null)
    {
        Create("DynamicPrefabs/WorldBoss/WndBossReward", obj);
    }

    public static void ReShow()
    {
        WorldBossData bossData = (WorldBossData)PlayerData.GlobalData[(int)E_GlobalData.EGD_WorldBoss];
        if (bossData != null)
        {
            if (bossData.bPopupRewardWnd)
            {
                // The flag is cleared before showing, so the window pops up once per reward.
                bossData.bPopupRewardWnd = false;
                Show(null);
            }
        }
    }
    
    public void HideButton()
    {
        btGet.SetActive(false);
    }
}
