/*
 * Shows a tip label on a main-screen button, creating it on first set; null, empty or
 * whitespace-only values hide it.
 */
using UnityEngine;

/// <summary>
/// 主界面的功能按钮: 角上显示提示 (数量, "!", "full"; " " 为不显示)
/// </summary>
public class UIMainButton : UIButton
{
	public UILabel lbTip;

	public string Tip
	{
		get { return lbTip != null ? lbTip.text : string.Empty; }
		set
		{
			if (lbTip == null)
			{
				lbTip = NGUITools.AddWidget<UILabel>(gameObject);
			}
			lbTip.text = value;
			lbTip.gameObject.SetActive(!string.IsNullOrEmpty(value) && value.Trim().Length > 0);
		}
	}
}
