/*
 * Clicking the chest requests the treasure award for iEventIndex, refreshes the chest guide prompt
 * and removes the chest at once, without waiting for the server's reply.
 */
using UnityEngine;

/// <summary>
/// 城市中的宝箱事件: 点击领取
/// </summary>
public class Treasure : MonoBehaviour
{
	public const string PATH = "DynamicPrefabs/City/Treasure";

	public int iEventIndex;

	void OnClick()
	{
		EventNetMsg.SendApplyEventAward(iEventIndex, 0, (int)ENUM_EventType.EVENT_TREASURE);
		GuidePrompt.RefreshPrompt(GuidePrompt.CaptionChestEvent, this);
		Destroy(gameObject);
	}
}
