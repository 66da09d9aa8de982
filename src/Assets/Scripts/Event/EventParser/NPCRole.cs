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

	public static void Born(string strName)
	{
		GameObject city = GameObject.Find(strRoot);
		if (city == null || city.transform.Find(strName) != null)
			return;

		GameObject go = NGUITools.AddChild(city);
		go.name = strName;
		go.AddComponent<NPCRole>();
		UISprite sp = NGUITools.AddWidget<UISprite>(go);
		sp.spriteName = "npc_" + strName;
		NGUITools.AddWidgetCollider(go);
	}

	void OnClick()
	{
		string strWnd;
		if (dictWnd.TryGetValue(name, out strWnd))
			MasterWnd.CreateNew(strWnd);
	}
}
