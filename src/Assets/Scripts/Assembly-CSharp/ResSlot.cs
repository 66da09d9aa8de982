/*
 * Resource slot: Create wraps a type and a count into a G_Resource record for the generic slot
 * creation, and Awake turns off toggle movement.
 */
using UnityEngine;

/// <summary>
/// 资源格子 (金币, 钻石, 食物, 经验...): 资源图标和数量
/// </summary>
public class ResSlot : Slot<CRes, G_Resource>
{
	public const string PATH = "DynamicPrefabs/UIUnit/ResSlot";

	public override string strObj
	{
		get { return "DynamicPrefabs/UIUnit/CRes"; }
	}

	void Awake()
	{
		MvToggle = MoveToggle.None;
	}

	public static void Create(GameObject parent, int iType, int iCount, MSlot.DelegateCreated onCreated = null)
	{
		G_Resource data = new G_Resource() { iID = iType, iCount = iCount };
		Create<ResSlot>(parent, data, PATH, onCreated);
	}
}
