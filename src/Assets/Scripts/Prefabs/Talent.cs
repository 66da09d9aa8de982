/*
 * A node in the talent tree window. Static fields track the single selected node: a click restores
 * the old node's look through Refresh, stores the new one, draws it as selected with Toggle and
 * shows its tip. Setting ID works out the status: 0 if the player already has the talent, 2 if its
 * prerequisite is missing, else 1. Setting Status draws the matching sprite and label, with
 * alternate sprites when any status row carries a skill.
 */
using UnityEngine;
using System.Collections.Generic;

#region 天赋
public class Talent : Obj<CMD_G_TalentData>
{
    #region 缓存
    public static int SelectedID = 0;
    public static GameObject SelectedTalent;
    /// <summary>
    /// Display names keyed by numeric target code: 0 to 4, 11 to 13 and 21.
    /// </summary>
    public static readonly Dictionary<int, string> TargetMap = 
    new Dictionary<int, string>() 
    {
        {0, "领主"}, {1, "战士"}, {2, "法师"}, {3, "弓箭手"}, {4, "刺客"}, 
        {11, "前军"}, {12, "中军"}, {13, "后军"}, {21, "全军"}
    };
    #endregion

    public UILabel lbState;

    void Start()
    {
        // The state label starts invisible.
        lbState.alpha = 0;
    }

    void Update()
    {
     
    }

    // Gui事件响应
    void OnClick()
    {
        // Order matters: the previous node is redrawn before SelectedTalent is overwritten, and
        // only then is the new node highlighted.
        BaseTip.Hide(null);

        if (SelectedTalent != null) SelectedTalent.GetComponent<Talent>().Refresh();
        SelectedID = Data.iID;
		SelectedTalent = gameObject;
        SelectedTalent.GetComponent<Talent>().Toggle();
        MasterWnd.Wnd.ShowItemTip(this);
    }

    public int ID
    {
        get { return mData.iID; }
        // Writes iStatus directly rather than through Status, so the label is not redrawn here.
        // The node sprite is changed only when the current window is a MasterTalent, through that
        // window's child named by the ID.
        set
        {
            MasterTalent talentWnd = MasterWnd.Wnd as MasterTalent;

            mData.iID = value;
            mData.iStatus = 1;

            if (PlayerData.MyData.hasData(4, (long)mData.iID))
            {
                // 如果该天赋已激活则显示允许调整
                mData.iStatus = 0;

                if (talentWnd)
                {
                    talentWnd.pnTalent.transform.FindChild(mData.iID.ToString())
                        .GetComponentInChildren<UISprite>().spriteName = "bt_qiannengqiu4";
                }
            }
            else
            {
                // 装备天赋的先前条件
                List<G_TalentStatus> lst = new List<G_TalentStatus>();
                ScriptInfo.GetTalentStatus(mData.iID, lst);
                // Only the first status row's prerequisite is checked; iPrevID 0 means no
                // prerequisite, so the status stays 1.
                if (lst[0].iPrevID != 0)
                if (!PlayerData.MyData.hasData(4, (long)lst[0].iPrevID))
                {
                    mData.iStatus = 2;
                    if (talentWnd)
                    {
                        talentWnd.pnTalent.transform.FindChild(mData.iID.ToString())
                            .GetComponentInChildren<UISprite>().spriteName = "bt_qiannengqiu3";
                    }   
                }
            } // else
        }
    } // ID

    public int Status 
    {
        set
        {
            mData.iStatus = value;

            UISprite skin = GetComponentInChildren<UISprite>();
            bool bPresent = false;

            List<G_TalentStatus> lst = new List<G_TalentStatus>();
            ScriptInfo.GetTalentStatus(mData.iID, lst);
            // bPresent is true as soon as any row has a non-zero skill ID.
            foreach (G_TalentStatus st in lst)
            {
                if (st.iSkillID != 0)
                {
                    bPresent = true;    // 有技能效果
                    break;
                }
            }

            // Statuses 1 and 2 share a sprite and differ only in label; any other value leaves the
            // sprite and label unchanged.
            switch (mData.iStatus)
            {
                case 0:
                    skin.spriteName = bPresent ? "bt_qiannengqiu1_1" : "bt_qiannengqiu1";
                    lbState.text = "已激活";
                    break;
                case 1:
                    skin.spriteName = bPresent ? "bt_qiannengqiu1_3" : "bt_qiannengqiu3";
                    lbState.text = "可激活";
                    break;
                case 2:
                    skin.spriteName = bPresent ? "bt_qiannengqiu1_3" : "bt_qiannengqiu3";
                    lbState.text = "未激活";
                    break;
            }
            skin.MakePixelPerfect();
        }
        get { return mData.iStatus; }
    } // Status

    public List<G_TalentStatus> getBase()
    {
        return getBase(mData.iID);
    }

    public static List<G_TalentStatus> getBase(int iTalentID)
    {
        List<G_TalentStatus> lst = new List<G_TalentStatus>();
        // Logs a failed lookup but still returns the list.
        if (ScriptInfo.GetTalentStatus(iTalentID, lst) == 0) // 天赋不存在
            Debug.LogError("Can't find talent");

        return lst;
    }

    public void Refresh()
    {
        // Reassigning redraws for the current status, which removes the selected look drawn by
        // Toggle.
        Status = Status;
    }

    public void Toggle()
    {
        UISprite skin = GetComponentInChildren<UISprite>();
        bool bPresent = false;

        List<G_TalentStatus> lst = new List<G_TalentStatus>();
        ScriptInfo.GetTalentStatus(mData.iID, lst);
        foreach (G_TalentStatus st in lst)
        {
            if (st.iSkillID != 0)
            {
                bPresent = true;    // 有技能效果
                break;
            }
        }

        // Selected look: owned talents (status 0) use one sprite set, and statuses 1 and 2 share
        // another.
        if (Status == 0)
            skin.spriteName = bPresent ? "bt_qiannengqiu1_2" : "bt_qiannengqiu2";
        else
            skin.spriteName = bPresent ? "bt_qiannengqiu1_4" : "bt_qiannengqiu4";
        skin.MakePixelPerfect();
    }

    public static string GetNameByID(int id)
    {
        List<G_TalentStatus> lst = new List<G_TalentStatus>();
        // Returns an empty string when the lookup fails; otherwise trims and returns the first
        // row's name.
        if (ScriptInfo.GetTalentStatus(id, lst) == 0)
        {
            Debug.LogError("Can't find talent <" + id + ">");
            return string.Empty;
        }
        G_TalentStatus st = lst[0];
        return Converter.RealTrim(ref st.strName);
    }
}
#endregion
