/*
 * Shows a floating menu of label buttons under a parent, with one button per function name. Each
 * click sends that name to the target object. The static mMenu keeps at most one menu alive: Show
 * closes the previous menu first, and OnDestroy clears the field when this menu is destroyed some
 * other way.
 */
using UnityEngine;

/// <summary>
/// 点击条目时弹出的浮动菜单, 每项调用 target 上的同名函数
/// </summary>
public class UIFloatMenu : MonoBehaviour
{
	const float ITEM_HEIGHT = 40;

	static UIFloatMenu mMenu = null;

	public static void Show(GameObject parent, Vector3 localPos, GameObject target, string[] funcs, string[] names)
	{
		Close();

		GameObject go = NGUITools.AddChild(parent);
		go.name = "UIFloatMenu";
		go.transform.localPosition = new Vector3(localPos.x, localPos.y, -30);
		mMenu = go.AddComponent<UIFloatMenu>();

		for (int i = 0; i < funcs.Length; ++i)
		{
			GameObject btn = NGUITools.AddChild(go);
			btn.name = funcs[i];
			// Items stack downward, 40 units apart; the third item sits at y = -80. names must
			// hold at least as many entries as funcs.
			btn.transform.localPosition = new Vector3(0, -ITEM_HEIGHT * i, 0);
			NGUITools.AddWidget<UILabel>(btn).text = names[i];
			NGUITools.AddWidgetCollider(btn);
			GlobalMethod.RegistObjectMessage(btn, target, funcs[i], UIButtonMessage.Trigger.OnClick, true);
		}
	}

	public static void Close()
	{
		if (mMenu)
		{
			Destroy(mMenu.gameObject);
		}
		mMenu = null;
	}

	void OnDestroy()
	{
		if (mMenu == this)
			mMenu = null;
	}
}
