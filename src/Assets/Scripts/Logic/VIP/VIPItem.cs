/*
 * One selectable grade entry in the VIP upgrade window. It is created asynchronously from a
 * prefab, and Ready receives its grade as the parameter.
 */
using UnityEngine;

/// <summary>
/// VIP 升级窗口中的一个等级: 名字 (名字颜色); 名字为等级, 供 MarkControl 标记选中
/// </summary>
public class VIPItem : MonoBehaviour
{
	public const string PATH = "DynamicPrefabs/VIP/VIPItem";

	public UILabel lbName;

	int m_iGrade;

	public static void CreateItem(GameObject parent, int iGrade, AssetBundleLoader.DelegateAdded onCreated)
	{
		AssetBundleLoader.AddChild(parent, PATH, iGrade, onCreated);
	}

	void Ready(object param)
	{
		m_iGrade = (int)param;
		// The object is renamed to its grade so that selection code can identify it by name.
		name = m_iGrade.ToString();

		G_VipType vipType = new G_VipType();
		ScriptInfo.GetVipTypeInfo(m_iGrade, ref vipType);
		lbName.text = GlobalMethod.SetStringColor(Converter.RealTrim(vipType.cName), vipType.iR, vipType.iG, vipType.iB);
	}

	public int GetVipGrade()
	{
		return m_iGrade;
	}
}
