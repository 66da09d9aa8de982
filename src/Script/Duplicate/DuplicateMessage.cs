using UnityEngine;

/// <summary>
/// 副本与战斗场景之间的切换
/// </summary>
public class DuplicateMessage
{
	private const string PATH_LOADING_BATTLE = "DynamicPrefabs/Battle/LoadingBattle";

	//战斗后回到副本界面
	public static bool m_ReOpen = false;

	//播放进入战斗的过场并加载战斗场景
	public static void LoadBattle()
	{
		MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
		GameObject prefab = AssetBundleLoader.GetPrefab(PATH_LOADING_BATTLE);
		if (prefab != null)
		{
			GameObject go = (GameObject)Object.Instantiate(prefab);
			Object.DontDestroyOnLoad(go);
		}
		Loading.LoadLevel("Battle");
	}
}
