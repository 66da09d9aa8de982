using System.Runtime.InteropServices;

/// <summary>
/// 一个关卡的通关信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct SceneInfo
{
	public int								iWorldSceneID;			//世界场景ID
	public int								iSceneID;				//子场景ID
	public int								iDifficulty;			//难度
	public int								iSceneStar;				//得星 (0 为未通关)
}

/// <summary>
/// 关卡信息及是否开启
/// </summary>
public struct SceneInfoEx
{
	public bool								isOpen;					//是否开启
	public SceneInfo						sceneInfo;				//通关信息
}
