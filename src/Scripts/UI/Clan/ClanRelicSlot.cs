/*
 * Helper seat in the summon window, holding a ClanMember made from strObj's prefab.
 */
using UnityEngine;

/// <summary>
/// 召唤法阵中的协助成员位
/// </summary>
public class ClanRelicSlot : Slot<ClanMember, CLI_ClanMember>
{
	public override string strObj
	{
		get { return "DynamicPrefabs/UIUnit/ClanMember"; }
	}
}
