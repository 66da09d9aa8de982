/*
 * LoadLevel records the target and opens the Loading scene, whose Start then loads that target;
 * NextLevelName stays set afterwards.
 */
using UnityEngine;

/// <summary>
/// 切换场景: 先进入载入场景(Loading),再由它载入目标场景
/// </summary>
public class Loading : MonoBehaviour
{
	public static string NextLevelName = string.Empty;		//目标场景(也就是当前所在或将到的场景)

	public static void LoadLevel(string strLevelName)
	{
		NextLevelName = strLevelName;
		GuidePrompt.RemoveAll();		//引导提示随城镇场景销毁, 回城后重新检查
		Application.LoadLevel("Loading");
	}

	void Start()
	{
		Application.LoadLevel(NextLevelName);
	}
}
