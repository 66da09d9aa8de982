/*
 * While the object is pressed, shows text in a label 40 units above, created on the first press;
 * releasing or empty text hides it.
 */
using UnityEngine;

/// <summary>
/// 按住时显示的说明文字
/// </summary>
public class TextObj : MonoBehaviour
{
	public string text;

	private UILabel mLabel;

	void OnPress(bool pressed)
	{
		if (pressed && !string.IsNullOrEmpty(text))
		{
			if (mLabel == null)
			{
				mLabel = NGUITools.AddWidget<UILabel>(gameObject);
				mLabel.cachedTransform.localPosition = new Vector3(0, 40, -10);
			}
			mLabel.text = text;
			mLabel.gameObject.SetActive(true);
		}
		else if (mLabel != null)
		{
			mLabel.gameObject.SetActive(false);
		}
	}
}
