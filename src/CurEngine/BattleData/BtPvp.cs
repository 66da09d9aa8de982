/*
 * Opens the arena panel on click, and also on Start when the static reopen flag is set, clearing
 * that flag first.
 */
using UnityEngine;

/// <summary>
/// 竞技场入口按钮: 从竞技场战斗回到城里时重开竞技场窗口
/// </summary>
public class BtPvp : MonoBehaviour
{
	public static bool m_bReopenWndPvp = false;
	public static PVPUserInfo[] m_PvpInfoData = new PVPUserInfo[0];	//竞技场对手

	void Start()
	{
		if (m_bReopenWndPvp)
		{
			m_bReopenWndPvp = false;
			BuildingFunctionPanel.ClickArena(0);
		}
	}

	void OnClick()
	{
		BuildingFunctionPanel.ClickArena(0);
	}
}
