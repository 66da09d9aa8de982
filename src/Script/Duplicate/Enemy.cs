/*
 * A level marker on a sub-scene map. EnemyCreate must run first: it stores the map, index and
 * state, sets the visuals and routes ImageButton clicks to EnemyClick. Clicking an unlocked marker
 * records the selection, highlights only this marker on the map, pans the map, and opens the enemy
 * info window.
 */
using UnityEngine;

/// <summary>
/// 子场景地图上的一个敌人点 (关卡)
/// </summary>
public class Enemy : MonoBehaviour
{
	public UISprite spEnemy;
	public GameObject goMission;
	public GameObject goSelect;

	private GameObject mMap;
	private int mIndex;
	private EnemyState mState = EnemyState.INVISIBLE;

	public void EnemyCreate(GameObject map, int index, int difficulty, EnemyState state, bool mission, bool selected)
	{
		mMap = map;
		mIndex = index;
		mState = state;

		// INVISIBLE hides the sprite, VISIBLE shows it grey as locked, and every other state shows
		// it in white.
		spEnemy.gameObject.SetActive(state != EnemyState.INVISIBLE);
		spEnemy.color = state == EnemyState.VISIBLE ? Color.gray : Color.white;
		goMission.SetActive(mission && state != EnemyState.INVISIBLE);
		goSelect.SetActive(selected);

		// An existing button is reused, so calling EnemyCreate again adds no duplicate component.
		ImageButton button = GetComponent<ImageButton>();
		if (button == null)
			button = gameObject.AddComponent<ImageButton>();
		button.eventReceiver = gameObject;
		button.functionName = "EnemyClick";
	}

	void EnemyClick(GameObject go)
	{
		if (mState == EnemyState.INVISIBLE)
			return;
		if (mState == EnemyState.VISIBLE)
		{
			Toast.Show("请先通关前面的关卡");
			return;
		}

		DuplicateScenario.sceneSelectID = mIndex;
		// Clears the highlight on every sibling marker under the same map.
		foreach (Enemy enemy in mMap.GetComponentsInChildren<Enemy>())
		{
			enemy.goSelect.SetActive(enemy == this);
		}

		SceneMove move = mMap.transform.parent.GetComponent<SceneMove>();
		if (move != null)
			move.SetAimSceneID(mIndex);

		DuplicateScenario scenario = WndBase.GetInstance<DuplicateScenario>();
		// Falls back to the map as the parent when no scenario window is open.
		WndEnemyInfo.Show(scenario != null ? scenario.gameObject : mMap);
	}
}
