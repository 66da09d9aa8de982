using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主城界面上的最近几条聊天
/// </summary>
public class TownChat : MonoBehaviour
{
	const int LINE_MAX = 3;

	public UILabel lbChat;

	static TownChat mInstance = null;
	static List<string> mLines = new List<string>();

	void Awake()
	{
		mInstance = this;
	}

	void Start()
	{
		Refresh();
	}

	void OnDestroy()
	{
		if (mInstance == this)
			mInstance = null;
	}

	void Refresh()
	{
		lbChat.text = UITextListEx.ShowKeyword(string.Join("\n", mLines.ToArray()));
	}

	public static void UpdateTownChat(string txt)
	{
		// 主城上用更亮的颜色
		txt = txt.Replace(ChatInput.COLOR_SYSTEM, ChatInput.COLOR_SYSTEM_TOWN)
				.Replace(ChatInput.COLOR_PRIVATE, ChatInput.COLOR_PRIVATE_TOWN)
				.Replace(ChatInput.COLOR_TEAM, ChatInput.COLOR_TEAM_TOWN)
				.Replace(ChatInput.COLOR_GM_NAME, ChatInput.COLOR_GM_NAME_TOWN);

		mLines.Add(txt);
		while (mLines.Count > LINE_MAX)
		{
			mLines.RemoveAt(0);
		}

		if (mInstance)
			mInstance.Refresh();
	}
}
