/// <summary>
/// 引导步骤的状态: 步骤在此状态时继续下一步
/// </summary>
public enum GuideStatus
{
	Success		= 1,		//完成
}
