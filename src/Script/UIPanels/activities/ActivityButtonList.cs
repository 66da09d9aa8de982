/*
 * Rebuilds a row of icon buttons, one per ACTIVITY_ICON_NAME type that currently has an activity,
 * laid out leftward 80 units apart; any click opens the activities panel. UpdateDisplay is static
 * and works through the Singleton set in Awake. It sets the city's look even when no row exists.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 主界面的活动按钮列: 每类进行中的活动一个按钮, 点击打开活动窗口
/// </summary>
public class ActivityButtonList : MonoBehaviour
{
	public const float Space = 80.0f;

	static ActivityButtonList Singleton;

	void Awake()
	{
		Singleton = this;
	}

	void OnDestroy()
	{
		if (Singleton == this)
			Singleton = null;
	}

	void Start()
	{
		UpdateDisplay();
	}

	public static void UpdateDisplay()
	{
		CityActivityFace.SetFace(ActivitiesData.HasActivity());		//活动期间城市换上活动的外观
		if (Singleton == null)
			return;

		Transform tf = Singleton.transform;
		GlobalMethod.DestroyChildren(tf);

		int n = 0;
		foreach (KeyValuePair<int, string> pair in ActivitiesData.ACTIVITY_ICON_NAME)
		{
			if (!ActivitiesData.HasTypeActivity(pair.Key))
				continue;

			GameObject go = NGUITools.AddChild(Singleton.gameObject);
			go.name = pair.Key.ToString();
			// n grows only for shown types, so the third shown button sits at x -160.
			go.transform.localPosition = new Vector3(-Space * n++, 0, 0);
			NGUITools.AddSprite(go, null, pair.Value);
			NGUITools.AddWidgetCollider(go);
			GlobalMethod.RegistObjectMessage(go, Singleton.gameObject, "OnButtonActivity", UIButtonMessage.Trigger.OnClick, true);
		}
	}

	/// 收起主界面时隐藏
	public static void ForcusHideButtons()
	{
		if (Singleton != null)
			Singleton.gameObject.SetActive(false);
	}

	void OnButtonActivity()
	{
		ActivitiesMainPanel.Create();
	}
}
