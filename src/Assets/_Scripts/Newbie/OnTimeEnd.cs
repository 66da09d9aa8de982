/// <summary>
/// 倒计时结束 (幻境战报提示等) 的回调
/// </summary>
public delegate void OnTimeEnd();
