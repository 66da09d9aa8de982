using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 传送门: 自己战队占领的资源点及其状态
/// </summary>
public class ResourceScencePanel : BaseResourceGrabPanel
{
	public UILabel m_lbSpotList;

	public static void Create(object param)
	{
		CreateNew("ResourceGrab/ResourceScencePanel", param, (GameObject go) =>
		{
			go.GetComponent<ResourceScencePanel>().UpdateDisPlayIn();
		});
	}

	public override void UpdateDisplay(object obj)
	{
		UpdateDisPlayIn();
	}

	public override void UpdateDisPlayIn()
	{
		List<ResourceSpotData> spots = ResourceSpotData.GetMySpot();
		if (spots.Count == 0)
		{
			m_lbSpotList.text = "还没有占领资源点";
			return;
		}

		StringBuilder sb = new StringBuilder();
		foreach (ResourceSpotData spot in spots)
		{
			sb.Append(spot.GetSpotName());
			switch (spot.GetStatus())
			{
				case ENUM_RES_SPOT_STATUS.SPOT_NOMAL:
					sb.Append(" 空闲");
					break;
				case ENUM_RES_SPOT_STATUS.SPOT_PRODUCTING:
					int iLeft = spot.GetProductLeftTime();
					sb.Append(string.Format(" 生产中 {0:D2}:{1:D2}:{2:D2}", iLeft / 3600, iLeft / 60 % 60, iLeft % 60));
					break;
				case ENUM_RES_SPOT_STATUS.SPOT_FULL:
					sb.Append(" 可收获");
					break;
			}
			sb.Append("\n");
		}
		m_lbSpotList.text = sb.ToString();
	}
}
