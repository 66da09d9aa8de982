/*
 * A treasure chest slot in a reward list. Setting dwPlayer marks the chest as opened and shows the
 * opener's nickname. OnClick runs its checks in order and stops at the first one that fails,
 * showing its message through ToastException: the chest is already opened, the user is not in the
 * help-summon list, a chest of the same kind was already claimed, or a VIP chest is picked by a
 * non-VIP user. When every check passes, it sends a reward request with the chest index and the
 * user's position in that list. Toggle is replaced by a per-type sprite swap.
 */
using UnityEngine;
using System.Collections.Generic;

#region 聚义堂奖励Entry
public class RelicRewardEntry : Unit
{
    public const float Width = 115;

    const int NORMAL_CHEST = 6;
    const int VIP_CHEST = 6;

    public enum TYPE { Normal, VIP }; // Type of chest

    public TYPE type;
    public UILabel lbName;

    /// <summary>
    /// Compared with VIP_CHEST: 0 to 5 are normal chests, 6 and above are VIP chests.
    /// </summary>
    public int index = 0; // Index of chest

    uint uplayer = 0;
    /// <summary>
    /// Zero means the chest is unopened. Setting it looks up that member's record and shows its
    /// nickname.
    /// </summary>
    public uint dwPlayer
    {
        set
        {
            uplayer = value;
            CMD_G_FightTeamMember stUserData = ClanData.MyData.GetData<CMD_G_FightTeamMember>(
                6, uplayer);
            lbName.text = Converter.Bytes2String(stUserData.cNickName);
        }
        get { return uplayer; }
    }

    void Start()
    {
        // Clears the label only when no opener was set before Start.
        if (uplayer == 0)
            lbName.text = string.Empty;
    }

    void Update()
    {
     
    }

    void OnClick()
    {
        try
        {
            // Chest opened
            if (dwPlayer != 0) throw new ToastException("这个宝箱已经被打开了！");

            uint dwCurID = PlayerData.MyData.UserID;

            // Check condition
            int userIndex = -1;
            CMD_G_FightTeamHelpSummonInfo ftHelpSummonInfo = 
                ClanData.MyData.GetData<CMD_G_FightTeamHelpSummonInfo>(11);
            // userIndex becomes the current user's position in the summon ID array and is sent to
            // the server; it stays -1 if the user is absent.
            for (int i = 0; i < ftHelpSummonInfo.dwHelpSummonID.Length; i++)
            {
                if (dwCurID == ftHelpSummonInfo.dwHelpSummonID[i])
                {
                    userIndex = i;
                    break;
                }
            }

            if (userIndex == -1) throw new ToastException("您没有参加本次挑战，不能打开宝箱");

            // Check repeat
            int normalCounter = 0, vipCounter = 0;
            Dictionary<long, System.ValueType> dicSummonReward = ClanData.MyData.GetDict(13);
            // Counts the current user's existing claims by chest index; for example, a claim at
            // chest 7 counts as VIP.
            foreach(FightTeamSummonItem value in dicSummonReward.Values)
            {
                if (value.dwUserID != dwCurID) continue;
                if (value.iChestIndex < VIP_CHEST)
                {
                    normalCounter++;
                }
                else
                {
                    vipCounter++;
                }
            }
            
            // Each user can claim at most one normal and one VIP chest.
            if (index < VIP_CHEST)
            {
                if (normalCounter != 0) throw new ToastException("您已经领取了一个普通宝箱");
            }
            else
            {
                if (VIPData.IsVIP() == false)
                    throw new ToastException("您不是VIP，不能领取VIP宝箱");
                if (vipCounter != 0) throw new ToastException("您已经领取了一个VIP宝箱");
            }
            
            // Send message
            CMD_G_FightTeamSummonReward stMyRelicReward = new CMD_G_FightTeamSummonReward()
            {
                dwFTID = ClanData.MyData.ClanID,
                dwUserID = dwCurID,
                iChestIndex = index,
                iUserIndex = userIndex,
            };
            ClanEventSender.Sender.SendClanMessage(stMyRelicReward, CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_REWARD);

        }
        catch (ToastException ex)
        {
            // Only ToastException is caught here; other exceptions propagate.
            ex.Handle();
        }
    }

    public override void Toggle(bool bToggle)
    {
        // Does not call the base Toggle, so neither dictSkin nor the shared pressed Unit is
        // involved. Bg is looked up on every call.
        UISprite target = cachedTransform.Find("Bg").GetComponent<UISprite>();
        if (type == TYPE.Normal)
            target.spriteName = bToggle ? "win_baoxiang1_2" : "win_baoxiang1_1";
        else if (type == TYPE.VIP)
            target.spriteName = bToggle ? "win_baoxiang2_2" : "win_baoxiang2_1";
    }
}
#endregion
