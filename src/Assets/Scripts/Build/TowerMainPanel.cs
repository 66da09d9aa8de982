using UnityEngine;
using System.Text;

/// <summary>
/// 元素塔: 各区域的等级与自己的进度
/// </summary>
public class TowerMainPanel : MasterWnd
{
	public UILabel m_lbAreaList;

	public static void Create()
	{
		CreateNew("Tower/TowerMainPanel", null, (GameObject go) =>
		{
			go.GetComponent<TowerMainPanel>().UpdateData();
		});
	}

	private void UpdateData()
	{
		G_TowerAreaList areaList = new G_TowerAreaList(0);
		ScriptInfo.G_GetTowerAreaList(ref areaList);

		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < areaList.iCount; i++)
		{
			G_TowerArea area = new G_TowerArea();
			if (ScriptInfo.G_GetTowerArea(areaList.iList[i], ref area) == 0)
			{
				continue;
			}
			sb.Append("区域" + area.iAreaID + " LV" + area.iGrade);
			if (TowerAreaData.iMyMaxCPID >= area.iEndCPID)
			{
				sb.Append(" 已通关");
			}
			else if (TowerAreaData.iMyMaxCPID >= area.iStartCPID)
			{
				sb.Append(" 进行中");
			}
			sb.Append("\n");
		}
		m_lbAreaList.text = sb.ToString();
	}
}
