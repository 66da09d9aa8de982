using UnityEngine;

/// <summary>
/// 列表中只标记一个选中的子条目 (子节点 Mark 显示/隐藏)
/// </summary>
public class MarkControl : MonoBehaviour
{
	public void SelectedOne(string strName)
	{
		foreach (Transform t in transform)
		{
			Transform tMark = t.Find("Mark");
			if (tMark != null)
				tMark.gameObject.SetActive(t.name == strName);
		}
	}
}
