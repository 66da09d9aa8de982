/*
 * Keeps at most one dinner object in the city in step with the YEAR_SEVEN_MODEL_ACTIVITY data.
 * UpdateDinner removes the object when the activity is missing, closed or out of uses, and updates
 * the count if the object exists. Otherwise it loads the object under PanelGame/City. ms_bCreating
 * blocks a second load while one is pending, and the load callback calls UpdateDinner again to
 * fill in the count.
 */
using UnityEngine;

/// <summary>
/// 年夜饭: 活动开启时摆在主城里, 点击免费领取 (次数用完或活动关闭就撤掉)
/// </summary>
public class FamilyReunionDinner : MonoBehaviour
{
	const string PATH = "DynamicPrefabs/Activities/FamilyReunionDinner";

	static FamilyReunionDinner ms_instance = null;
	static bool ms_bCreating = false;

	public UILabel lbTimes;

	static ActivitiesData GetData()
	{
		return ActivitiesData.GetFirstDataByType(ActivitiesData.YEAR_SEVEN_MODEL_ACTIVITY);
	}

	public static void UpdateDinner()
	{
		ActivitiesData data = GetData();
		if (data == null || data.GetOpenStatus() != ActivityStatusControl.E_Status.eOpen || data.GetLeftTimes() <= 0)
		{
			if (ms_instance != null)
			{
				Destroy(ms_instance.gameObject);
				ms_instance = null;
			}
			return;
		}

		if (ms_instance != null)
		{
			ms_instance.lbTimes.text = "剩余" + data.GetLeftTimes() + "次";
			return;
		}

		GameObject goCity = GameObject.Find("PanelGame/City");
		if (goCity == null || ms_bCreating)
		{
			return;
		}

		ms_bCreating = true;
		AssetBundleLoader.AddChild(goCity, PATH, null, delegate(GameObject go)
		{
			ms_bCreating = false;
			if (go)
			{
				ms_instance = go.GetComponent<FamilyReunionDinner>();
				UpdateDinner();
			}
		});
	}

	void OnClick()
	{
		ActivitiesNetMsg.SendActiveRequest(GetData());
	}

	void OnDestroy()
	{
		if (ms_instance == this)
		{
			ms_instance = null;
		}
	}
}
