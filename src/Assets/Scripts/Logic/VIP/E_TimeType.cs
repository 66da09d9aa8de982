/// <summary>
/// 倒计时的显示格式 (s: 时, f: 分, m: 秒)
/// </summary>
public enum E_TimeType
{
	ett_ss_ff_mm,		//时:分:秒
	ett_ss_ff,			//时:分
}
