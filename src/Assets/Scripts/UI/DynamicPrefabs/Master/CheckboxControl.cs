/*
 * Keeps a pool of page dots that grows but never shrinks. CreateBox shows the first count dots and
 * hides the rest, and SetCheckbox marks one.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 翻页的页码点: 每页一个, 当前页选中
/// </summary>
public class CheckboxControl : MonoBehaviour
{
	public float fSpace = 20.0f;

	private List<UICheckbox> listBox = new List<UICheckbox>();

	public void CreateBox(int count)
	{
		for (int i = listBox.Count; i < count; i++)
		{
			GameObject go = NGUITools.AddChild(gameObject);
			go.name = (i + 1).ToString();
			listBox.Add(go.AddComponent<UICheckbox>());
		}

		for (int i = 0; i < listBox.Count; i++)
		{
			listBox[i].gameObject.SetActive(i < count);
			// The dots are centered on x=0: with count 3 and fSpace 20 they sit at -20, 0 and 20,
			// and with count 4 at -30, -10, 10 and 30.
			listBox[i].transform.localPosition = new Vector3((i - (count - 1) / 2.0f) * fSpace, 0, 0);
		}
	}

	/// 选中第 page 页 (从 1 开始)
	public void SetCheckbox(int page)
	{
		for (int i = 0; i < listBox.Count; i++)
		{
			// A page of 0, or a page past the end, checks none.
			listBox[i].isChecked = (i + 1 == page);
		}
	}
}
