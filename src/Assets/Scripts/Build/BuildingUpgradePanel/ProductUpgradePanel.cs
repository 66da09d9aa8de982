/*
 * Fills the production-specific text of the upgrade panel. It names the next level that opens a
 * production mode, or says that all modes are open, and then always appends a line about output.
 */
using UnityEngine;

public class ProductUpgradePanel : BuildingUpgradePanel
{
    public UILabel m_lbUpgradeGet;

	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    protected override void InitOthers()
    {
        int iLevel = 0;

        // GetProductOpenGrade writes the level through iLevel only when there is still a mode left
        // to unlock.
        if(m_buildingData.GetProductOpenGrade(ref iLevel))
        {
            m_lbUpgradeGet.text = "升级到LV"+iLevel+"\n开启新的生产模式";
        }
        else
        {
            m_lbUpgradeGet.text = "所有生产模式已开启";
        }

        m_lbUpgradeGet.text += "\n\n提升建筑等级可增加产量";
    }
}
