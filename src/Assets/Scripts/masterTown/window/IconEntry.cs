/*
 * A reward icon slot whose object prefab is chosen per data: G_Resource uses the CRes prefab and
 * anything else the Item prefab. mObj is set before base.AddObj, so strObj reports the chosen
 * path.
 */
using UnityEngine;

/// <summary>
/// 奖励图标条目: 资源 (G_Resource) 或道具 (CMD_G_ItemData)
/// </summary>
public class IconEntry : BaseSlot
{
	string mObj = "DynamicPrefabs/UIUnit/Item";

	public override string strObj
	{
		get { return mObj; }
	}

	void Awake()
	{
		MvToggle = MoveToggle.None;
	}

	public override BaseObj AddObj(System.ValueType data, GameObject parent = null)
	{
		mObj = data is G_Resource ? "DynamicPrefabs/UIUnit/CRes" : "DynamicPrefabs/UIUnit/Item";
		return base.AddObj(data, parent);
	}

	public static new IconEntry CreatePooled(GameObject parent, GameObject child, System.ValueType data)
	{
		return BaseSlot.CreatePooled(parent, child, data) as IconEntry;
	}
}
