using UnityEngine;

/// <summary>
/// 退出游戏 (回到登录) 时清理常驻对象
/// </summary>
public class GameExit
{
	/// 删除名为 name 的对象 (DontDestroyOnLoad 的消息处理对象等)
	public static void DelObject(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go != null)
		{
			GameObject.Destroy(go);
		}
	}
}
