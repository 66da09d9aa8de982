using UnityEngine;

/// <summary>
/// 道具格子: 放一个道具图标 (Item), 数据是 CMD_G_ItemData
/// </summary>
public class ItemSlot : Slot<Item, CMD_G_ItemData>
{
	public const string PATH = "DynamicPrefabs/UIUnit/ItemSlot";

	public override string strObj
	{
		get { return "DynamicPrefabs/UIUnit/Item"; }
	}

	//在 parent 下建一个放着道具 (id, count) 的格子
	public static void Create(GameObject parent, int index, int id, int count, MSlot.DelegateCreated onCreated = null)
	{
		CMD_G_ItemData data = new CMD_G_ItemData() { iIndex = index, iID = id, iCount = count };
		Slot<Item, CMD_G_ItemData>.Create<ItemSlot>(parent, data, PATH, onCreated);
	}
}
