using UnityEngine;

public class DwellingUpgradePanel : BuildingUpgradePanel
{
    public PropItem m_PropGet;//获得属性
    public PropItem m_PropWorker;//增加工人
    public UILabel m_lbGradeGet;//升级相关获得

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
        // One value object is filled in twice: first for the production line and then, with new
        // fields, for the worker line.
        G_NomalValue ValuePerMin;
        ValuePerMin = new G_NomalValue();
        ValuePerMin.iType = 1;
        ValuePerMin.iID = 10;
        // Shows the dwelling's maximum product value with a "+" prefix.
        ValuePerMin.iCount = m_buildingData.GetProductMax();

        m_PropGet.SetInfoNew(ValuePerMin, 0,0,"+",false);

        G_ValueRange range = new G_ValueRange();
        ScriptInfo.GetValueRange(32, ref range);
        // The interval comes from value range 32, read as seconds and divided by 60 with integer
        // truncation; for example, 300 gives 5 and 330 also gives 5.
        m_PropGet.m_labelNum.text += "/每" + ((int)(range.fMinVal) / 60) + "分钟";

        int iLevel = 0;
        int iWorkerAdd = 0;

        // On success, GetWorkerAdd reports the next level at which workers increase and how many
        // are added. Otherwise the worker item is hidden and the label shows the cap message.
        if (m_buildingData.GetWorkerAdd(ref iLevel,ref iWorkerAdd))
        {
            m_lbGradeGet.text = "升级到LV" + iLevel;
       
            ValuePerMin.iType = 1;
            ValuePerMin.iID = 3;
            ValuePerMin.iCount = iWorkerAdd;
            m_PropWorker.SetInfoNew(ValuePerMin, 30, 30, "+", false);
        }
        else
        {
            m_lbGradeGet.text = "工人达到上限"; 
            m_PropWorker.gameObject.SetActive(false);
        }
    }
}
