/*
 * Maps message keys to the Chinese interface text and to the color tags for offline and online
 * social entries.
 */
using System.Collections.Generic;

/// <summary>
/// 界面文字
/// </summary>
public class GameMsgManager
{
	/// <summary>
	/// Reading a missing key with the indexer throws KeyNotFoundException, so unknown keys need
	/// TryGetValue or ContainsKey.
	/// </summary>
	public static readonly Dictionary<string, string> mMsg = new Dictionary<string, string>
	{
		{ "MSG_CHAT_PRIVATE",		"私聊" },
		{ "MSG_COMMON_ADD",			"添加" },
		{ "MSG_COMMON_DEL",			"删除" },
		{ "MSG_COMMON_TAKE",		"接受" },
		{ "MSG_COMMON_REJECT",		"拒绝" },
		{ "MSG_SOCIAL_COLOR_1",		"[808080]" },		// 离线
		{ "MSG_SOCIAL_COLOR_2",		"[692A00]" },		// 在线
	};
}
