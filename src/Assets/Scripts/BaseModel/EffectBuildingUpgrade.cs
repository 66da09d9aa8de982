/*
 * Loads the upgrade effect prefab under a parent at local z -5, and each instance destroys itself
 * m_fLifeTime seconds after its Start.
 */
using UnityEngine;

/// <summary>
/// 建筑升级 (建成) 的特效, 播完自行销毁
/// </summary>
public class EffectBuildingUpgrade : MonoBehaviour
{
	public float m_fLifeTime = 2.0f;

	public static void Create(GameObject parent)
	{
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Effect/EffectBuildingUpgrade", null, delegate(GameObject go)
		{
			go.transform.localPosition = new Vector3(0, 0, -5);
		});
	}

	void Start()
	{
		Destroy(gameObject, m_fLifeTime);
	}
}
