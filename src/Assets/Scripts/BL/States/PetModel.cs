/*
 * Shows at most one pet sprite in the city at a map point; fight and train changes both go through
 * Show, which removes the current sprite first.
 */
using UnityEngine;

/// <summary>
/// 主城里的宠物: 出战或训练中的宠物站在建筑旁边, 回家就收起
/// </summary>
public class PetModel : MonoBehaviour
{
	const string PATH = "DynamicPrefabs/Pet/PetModel";

	static PetModel ms_instance = null;
	static int ms_iShow = 0;				// 每次显示/收起加一, 旧的加载结果作废

	public UISprite spPet;

	static void Show(int iMapID, int iPetID)
	{
		GoHome();

		GameObject goCity = GameObject.Find("PanelGame/City");
		if (goCity == null)
		{
			return;
		}

		// The counter is captured after GoHome has incremented it. If another Show or GoHome runs
		// before the load finishes, the values differ and the late object is destroyed.
		int iShow = ms_iShow;
		AssetBundleLoader.AddChild(goCity, PATH, null, delegate(GameObject go)
		{
			if (!go)
			{
				return;
			}
			if (iShow != ms_iShow)
			{
				Destroy(go);
				return;
			}

			ms_instance = go.GetComponent<PetModel>();
			ms_instance.spPet.spriteName = "pet_" + iPetID;
			go.transform.localPosition = CityMap.AdjustZ(CityMap.GetNodeByID(iMapID).position);
		});
	}

	/// <summary>出战的宠物</summary>
	public static void ChangeFightPet(int iMapID, int iPetID)
	{
		Show(iMapID, iPetID);
	}

	/// <summary>训练中的宠物</summary>
	public static void ChangeTrainPet(int iMapID, int iPetID)
	{
		Show(iMapID, iPetID);
	}

	public static void GoHome()
	{
		ms_iShow++;
		if (ms_instance != null)
		{
			Destroy(ms_instance.gameObject);
			ms_instance = null;
		}
	}
}
