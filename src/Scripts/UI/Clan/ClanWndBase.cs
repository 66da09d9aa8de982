/*
 * Clan window base that exposes the shared clip panel.
 */
using UnityEngine;

public class ClanWndBase : MasterWnd
{
	protected const int MONSTER_GRP_SCENE_ID = 1;
	
	public UIPanel pnClip;

	#region MonoBehaviour methods

	void Start()
	{
	}

	void Update()
	{
	}

	#endregion
}
