using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多行文本列表 (聊天记录): 保留最近 maxEntries 行
/// </summary>
public class UITextListEx : MonoBehaviour
{
	public UILabel textLabel;
	public int maxEntries = 50;

	List<string> mList = new List<string>();

	public void Add(string text)
	{
		Add(text, true);
	}

	public void Add(string text, bool updateVisible)
	{
		mList.Add(text);
		while (mList.Count > maxEntries)
		{
			mList.RemoveAt(0);
		}

		if (updateVisible)
			UpdateVisibleText();
	}

	public void Clear()
	{
		mList.Clear();
		UpdateVisibleText();
	}

	public void UpdateVisibleText()
	{
		if (textLabel != null)
			textLabel.text = string.Join("\n", mList.ToArray());
	}
}
