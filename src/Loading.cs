using UnityEngine;

/// <summary>
/// 切换场景: 记下要进入的场景 (NextLevelName) 再载入
/// </summary>
public class Loading
{
	public static string NextLevelName = string.Empty;

	public static void LoadLevel(string strLevelName)
	{
		Debug.Log("Load Level: " + strLevelName);
		NextLevelName = strLevelName;
		Application.LoadLevel(strLevelName);
	}
}
