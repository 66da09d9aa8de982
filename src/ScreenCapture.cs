using UnityEngine;

// 截屏: 进入战斗前的画面, 作为载入界面(LoadingBattle)的背景
public class ScreenCapture
{
	public static Texture2D t2dScreen = null;
}
