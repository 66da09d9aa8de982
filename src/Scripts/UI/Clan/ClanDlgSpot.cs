/*
 * Lists the clan's resource spots as button-less rows with name, output and garrison count; index
 * counts the rows, and when it stays 0 lbEmpty shows the no-spot text.
 */
using UnityEngine;

/// <summary>
/// 战队占领的资源点
/// </summary>
public class ClanDlgSpot : BaseDlg
{
	public GameObject pnList;
	public UILabel lbEmpty;

	public override void UpdateDisplay()
	{
		GlobalMethod.DestroyChildren(pnList.transform);

		int index = 0;
		foreach (ResourceSpotData spot in ResourceSpotData.GetMySpot())
		{
			string text = "[692A00]" + spot.GetSpotName() + "[-]  产量: [0E7300]" + spot.GetProductCount() + "[-]  驻守: [0E7300]" + spot.GetDependPlayerNum() + "[-]";
			AddRow(pnList, index, spot.GetKey(), text, new string[0], new string[0]);
			++index;
		}

		lbEmpty.text = index == 0 ? "战队还没有占领资源点" : string.Empty;
	}

	public static void Show(GameObject parent)
	{
		Open(parent, "ClanDlgSpot");
	}
}
