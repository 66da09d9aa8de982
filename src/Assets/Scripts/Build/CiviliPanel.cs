/*
 * Shows the civilization level panel. It displays the current level's name and bonus rates,
 * progress towards the next level, and the next level at which building appearance changes. Create
 * loads the prefab and calls UpdateData, which reads the current and next rows of the civilization
 * table and the master data. Where there is no next row, the panel shows the maximum-level state.
 */
using System.Text;
using UnityEngine;


public class CiviliPanel : MasterWnd
{
    public UILabel m_lbNameGrade;//等级名称
    public UISprite m_spBuildingIcon;//建筑图标
    public UISlider m_civiliBar;//文明度进度条
    public UILabel m_lbCiviliProgress;//文明度进度
    public GameObject m_btOK;
    public UILabel m_lbUpgradeChange;//升级变化
    public UILabel m_lbTip;//提示
    public UILabel m_lbProductGet;//产量
    public UILabel m_lbFightGet;//战斗

    public static void Create()
    {
        CreateNew("BuildingPanel/CiviliPanel", null, (GameObject go) =>
        {
            CiviliPanel script = go.GetComponent<CiviliPanel>();
            script.UpdateData();
        });
    }

    private void UpdateData()
    {
        GlobalMethod.RegistObjectMessage(m_btOK, gameObject, "ClickOK", UIButtonMessage.Trigger.OnClick, true);    

        // Current level from BuildingDataInfo.iCiviliGrade; the table rows for this level and the
        // next are read.
        int level = BuildingDataInfo.iCiviliGrade;
        G_CivilUpgrade CurGradeData = new G_CivilUpgrade();
        ScriptInfo.GetCiviliUpgrade(level, ref CurGradeData);
        G_CivilUpgrade NextGradeData = new G_CivilUpgrade();
        ScriptInfo.GetCiviliUpgrade(level+1,ref NextGradeData);
        CMD_G_MasterData masterData = TownMain.GetMasterInfo();

        //名称
        m_lbNameGrade.text = Encoding.UTF8.GetString(CurGradeData.cCivilName).RealTrim() 
            + "LV " + level;

        //图标
        BuildingManager.GetBuildingData(1).GetBuildingAtlas
            ((object atlas) => { m_spBuildingIcon.atlas = (UIAtlas)atlas; });
        // The icon uses building 1's atlas, sized to 120×120.
        GlobalMethod.AdjustIconSize(m_spBuildingIcon, 120, 120);

        //提示信息
        m_lbProductGet.text = "增加城市的所有产量收益:[00ff00]" + (int)(CurGradeData.fDomesticRat * 100) + "%[-]";
        // Rates are shown as truncated percentages; for example, 0.155 shows as 15%.
        m_lbFightGet.text = "增加战斗的所有产量收益:[00ff00]" + (int)(CurGradeData.fWarRat * 100) + "%[-]";

        // A next row whose grade is still 0 is treated as the maximum level, which fills the bar
        // and hides the progress label.
        if (NextGradeData.iCivilGrade == 0)
        {
            //满级
            m_civiliBar.sliderValue = 1;
            m_lbUpgradeChange.text = "文明已达到最高级";
            m_lbCiviliProgress.enabled = false;
            m_lbTip.text = "文明已达到最高级";
        }
        else
        {
            // The requirement is the negated iCivilDegree of the next row. Example: iCiviliNum 300
            // and iCivilDegree −1200 give a bar of 0.25 and "300/1200" before FormatValue
            // formatting.
            m_civiliBar.sliderValue = (float)masterData.iCiviliNum / (float)(-NextGradeData.iCivilDegree);
            m_lbCiviliProgress.text = masterData.iCiviliNum.FormatValue() + "/" + (-NextGradeData.iCivilDegree).FormatValue();

            // 100 is a sentinel. The loop finds the smallest skin-table key above the current
            // grade; for example, grade 3 with keys {2, 5, 8} picks 5. Keys of 100 or more are
            // never chosen.
            int changedMin = 100;
            foreach (var y in BuildingDefine.m_CiviliAndBuildingSkin.Keys)
            {
                if (y > BuildingDataInfo.iCiviliGrade && y < changedMin)
                {
                    changedMin = y;
                }
            }

            // With no higher key, both change labels are hidden.
            if (changedMin == 100)
            {
               m_lbUpgradeChange.enabled = false;
               m_lbTip.enabled = false;
            }
            else
            {
                G_CivilUpgrade changedData = new G_CivilUpgrade();
                // Looks up the civilization row by the value mapped to the key, not by the key
                // itself.
                ScriptInfo.GetCiviliUpgrade(BuildingDefine.m_CiviliAndBuildingSkin[changedMin], ref changedData);
                m_lbUpgradeChange.text = "升级到" + Encoding.UTF8.GetString(changedData.cCivilName).RealTrim()
                    + ":建筑外观会发生变化";
                m_lbTip.text = "提升文明等级";
            }
        }
    }

    private void ClickOK()
    {
        OnClose();
    }

}
