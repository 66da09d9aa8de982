/*
 * Loads a fire holder prefab under a building and hands it the flame count in the load callback.
 * In Start the holder spawns that many animated flames, spaced evenly on an ellipse around itself.
 */
using UnityEngine;

/// <summary>
/// 建筑失火的效果: 围绕建筑中心的几团火焰
/// </summary>
public class EffectFire : MonoBehaviour
{
	public int m_iFireNum = 1;			// 火焰数

	public static void BuildingCreateFire(int iFireNum, Transform parent, AssetBundleLoader.DelegateAdded onCreated)
	{
		AssetBundleLoader.AddChild(parent.gameObject, "DynamicPrefabs/Effect/EffectFire", null, delegate(GameObject go)
		{
			go.GetComponent<EffectFire>().m_iFireNum = iFireNum;
			if (onCreated != null)
			{
				onCreated(go);
			}
		});
	}

	void Start()
	{
		for (int i = 0; i < m_iFireNum; i++)
		{
			GameObject fire = NGUITools.AddChild(gameObject);
			fire.name = "Fire" + i;
			// Angles split the full circle evenly, with radii of 40 by 20. Four flames sit at
			// (40,0), (0,20), (-40,0) and (0,-20); with zero flames the loop body never runs.
			float fAngle = i * Mathf.PI * 2 / m_iFireNum;
			fire.transform.localPosition = new Vector3(Mathf.Cos(fAngle) * 40, Mathf.Sin(fAngle) * 20, -1);
			GlobalMethod.CreateEffectAnimation(fire, "Atlas/Effect/Fire", "huo", false);
		}
	}
}
