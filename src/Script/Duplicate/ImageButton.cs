/*
 * A sprite button that switches images while pressed and, on click, sends functionName to the
 * receiver with its own GameObject as the argument.
 */
using UnityEngine;

/// <summary>
/// 图片按钮: 按下换图, 点击时把消息发给接收者
/// </summary>
public class ImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite = string.Empty;
	public string pressedSprite = string.Empty;
	public GameObject eventReceiver;
	public string functionName = "OnButtonClick";

	void OnPress(bool pressed)
	{
		string name = pressed ? pressedSprite : normalSprite;
		// An empty sprite name leaves the current image unchanged.
		if (target != null && name != string.Empty)
		{
			target.spriteName = name;
			target.MakePixelPerfect();
		}
	}

	public void OnClick()
	{
		// Defaults to itself; a receiver without the method is silently ignored.
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
