using System;

/// <summary>
/// 带提示文字的异常: 捕获后 Handle() 以飘字显示
/// </summary>
public class ToastException : Exception
{
	public ToastException(string strMessage) : base(strMessage)
	{
	}

	public void Handle()
	{
		Toast.Show(Message);
	}
}
