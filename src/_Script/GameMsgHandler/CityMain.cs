using UnityEngine;

/// <summary>
/// 主城状态
/// </summary>
public class CityMain
{
	/// 已进入游戏, 主城场景已加载, 主界面已建立 (登出后到场景切换前不算)
	public static bool IsCityInit()
	{
		return EnterGame.LoginSuc && Application.loadedLevelName == "Town" && MainUI.Singleton != null;
	}

	/// 已进入游戏并在主城中
	public static bool HasLogined()
	{
		return PlayerData.MyData != null && IsCityInit();
	}
}
