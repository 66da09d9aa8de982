/*
 * Keeps the two callbacks of the latest Alert and a persistent receiver object named for the
 * native reply.
 */
using UnityEngine;

/// <summary>
/// 手机的原生对话框: 内容为 "标题\0正文\0确定按钮\0取消按钮";
/// Java 端以 UnitySendMessage("AndroidDialog", "OnDialogResult", "1"/"0") 回答按下的按钮
/// </summary>
public class AndroidDialog : MonoBehaviour
{
	public delegate void OnButton();

	const string RECEIVER = "AndroidDialog";

	static OnButton m_onOK = null;
	static OnButton m_onCancel = null;

	public static void Alert(string strContent, OnButton onOK, OnButton onCancel)
	{
		m_onOK = onOK;
		m_onCancel = onCancel;
		if (GameObject.Find("/" + RECEIVER) == null)
		{
			DontDestroyOnLoad(new GameObject(RECEIVER, typeof(AndroidDialog)));
		}
		// Padding with three separators guarantees at least four parts, so content with only a
		// title and body gives empty button texts.
		string[] parts = (strContent + "\0\0\0").Split('\0');
		SdkControl.Call("ShowDialog", parts[0], parts[1], parts[2], parts[3]);
	}

	void OnDialogResult(string strResult)
	{
		// Anything but "1" counts as cancel; both callbacks are cleared before the call, so each
		// Alert is answered only once.
		OnButton onButton = strResult == "1" ? m_onOK : m_onCancel;
		m_onOK = null;
		m_onCancel = null;
		if (onButton != null)
		{
			onButton();
		}
	}
}
