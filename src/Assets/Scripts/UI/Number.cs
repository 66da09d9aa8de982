/*
 * Shows a value on this object's UILabel, finding it or adding one on first use, then makes it
 * pixel-perfect.
 */
using UnityEngine;

/// <summary>
/// 数字显示 (等级, 战斗力...)
/// </summary>
public class Number : MonoBehaviour
{
	private UILabel mLabel;

	public void SetValue(string strValue)
	{
		if (mLabel == null)
		{
			mLabel = GetComponent<UILabel>();
			if (mLabel == null)
			{
				mLabel = NGUITools.AddWidget<UILabel>(gameObject);
			}
		}

		mLabel.text = strValue;
		mLabel.MakePixelPerfect();
	}
}
