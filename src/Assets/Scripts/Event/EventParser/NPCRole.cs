/*
 * Places NPC sprites under the city root by name, and on a click opens a window when the name is
 * in dictWnd. Names requested before the city exists are remembered in listAsked, and BornAsked
 * replays those whose MainUI function is open.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 城镇中的 NPC (贤者, 圣女, 铁匠, 黑市商人): 功能开放时出现, 点击打开对应的窗口
/// </summary>
public class NPCRole : MonoBehaviour
{
	public const string strRoot = "PanelGame/City";

	static readonly Dictionary<string, string> dictWnd = new Dictionary<string, string>()
	{
		{ "Blacksmith", "WndSmithing" },
		{ "ProfiteerModel", "WndBlack" },
	};

	static readonly List<string> listAsked = new List<string>();	//城镇建好前要出现的 NPC

	public static void Born(string strName)
	{
		GameObject city = GameObject.Find(strRoot);
		if (city == null && !listAsked.Contains(strName))
			listAsked.Add(strName);
		// An existing child with the same name prevents duplicates.
		if (city == null || city.transform.Find(strName) != null)
			return;

		GameObject go = NGUITools.AddChild(city);
		go.name = strName;
		go.AddComponent<NPCRole>();
		UISprite sp = NGUITools.AddWidget<UISprite>(go);
		sp.spriteName = "npc_" + strName;
		NGUITools.AddWidgetCollider(go);
	}

	//进入城镇: 之前要出现而功能已开放的 NPC 出现
	public static void BornAsked()
	{
		foreach (string strName in listAsked)
		{
			// Each remembered name must be a MainUI.FUNC member, because Enum.Parse throws
			// otherwise.
			if (MainUI.GetFunc((MainUI.FUNC)System.Enum.Parse(typeof(MainUI.FUNC), strName)))
				Born(strName);
		}
	}

	void OnClick()
	{
		string strWnd;
		if (dictWnd.TryGetValue(name, out strWnd))
			MasterWnd.CreateNew(strWnd);
	}
}
