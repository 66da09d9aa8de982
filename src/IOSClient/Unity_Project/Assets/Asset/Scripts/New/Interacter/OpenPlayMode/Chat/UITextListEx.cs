using System.Collections.Generic;
using System.Text.RegularExpressions;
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
			textLabel.text = ShowKeyword(string.Join("\n", mList.ToArray()));
	}

	/// 链接词 "<keyword><类型,ID>名字<->" 显示为名字
	public static string ShowKeyword(string txt)
	{
		return Regex.Replace(txt, "<keyword><[^>]*>(.*?)<->", "$1");
	}
}
