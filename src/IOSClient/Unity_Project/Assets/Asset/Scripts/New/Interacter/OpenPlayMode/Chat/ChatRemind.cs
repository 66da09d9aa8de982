using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 聊天频道的未读提醒标记
/// </summary>
public class ChatRemind : MonoBehaviour
{
	public static Dictionary<ChatChannelType, bool> mRemindTypeMap = new Dictionary<ChatChannelType, bool>();
	static List<ChatRemind> mList = new List<ChatRemind>();

	public ChatChannelType type;
	public GameObject goMark;

	void Awake()
	{
		mList.Add(this);
	}

	void Start()
	{
		Refresh();
	}

	void OnDestroy()
	{
		mList.Remove(this);
	}

	void Refresh()
	{
		bool bRemind = false;
		mRemindTypeMap.TryGetValue(type, out bRemind);
		goMark.SetActive(bRemind);
	}

	/// 频道有新消息 (正在看该频道时清除提醒)
	public static void UpdateRemindIcon(ChatChannelType type)
	{
		bool bReading = MasterChat.IsExit && (MasterChat.channelType == type || MasterChat.channelType == ChatChannelType.ALL);
		mRemindTypeMap[type] = !bReading;

		foreach (ChatRemind remind in mList)
		{
			remind.Refresh();
		}
	}
}
