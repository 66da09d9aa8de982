/*
 * Loads a head-state icon prefab under a parent, sets its sprite at native size, optionally hides
 * the backing, and then passes the object to the caller.
 */
using UnityEngine;

/// <summary>
/// 建筑头顶的状态图标 (可新建, 空闲, 可收获, 事件...), 点击等同点击建筑
/// </summary>
public class BuildingHeadState : MonoBehaviour
{
	public UISprite m_spIcon;		// 状态图标
	public UISprite m_spBack;		// 图标底板

	public static void Create(GameObject parent, string strIcon, bool bHideBack, AssetBundleLoader.DelegateAdded onCreated)
	{
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Building/BuildingHeadState", null, delegate(GameObject go)
		{
			go.GetComponent<BuildingHeadState>().Init(strIcon, bHideBack);
			if (onCreated != null)
			{
				onCreated(go);
			}
		});
	}

	public void Init(string strIcon, bool bHideBack)
	{
		m_spIcon.spriteName = strIcon;
		// Resizes after the sprite change so the icon takes that sprite's own size.
		m_spIcon.MakePixelPerfect();
		m_spBack.gameObject.SetActive(!bHideBack);
	}
}
