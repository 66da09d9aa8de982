/// <summary>
/// 进入游戏的状态
/// </summary>
public class EnterGame
{
	public static bool bGuideInit = false;		// 新手引导已开始

	/// 已登录并收到领主信息
	public static bool LoginSuc
	{
		get { return PlayerData.MyData != null && PlayerData.MyData.hasData(PlayerData.BASE); }
	}

	/// 回到城镇后继续引导
	public static void EnterGuide()
	{
		if (bGuideInit || !LoginSuc)
			return;

		bGuideInit = true;
		GuideArrow.Launch(0);
	}
}
