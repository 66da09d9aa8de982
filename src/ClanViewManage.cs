/*
 * Clan management page for the leader. Five buttons open the invite, recruit, request and
 * announcement dialogs or a dismiss confirmation, and a list shows ClanMemberDEntry rows. The
 * buttons are enabled or greyed according to leadership when UpdateDisplay receives null. A
 * dictionary argument rebuilds the list once the row prefab has loaded, pooling rows by index with
 * the same two-pass layout as the info page. Dialogs are parented under pnDlg, which UpdateDialog
 * and CloseDialog search.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClanViewManage : ClanWndView
{
	public UIImageButton		btnInvite;
	public UIImageButton		btnRecruit;
	public UIImageButton		btnRequests;
	public UIImageButton		btnAnnounce;
	public UIImageButton 		btnDismiss;
	
	UIPanel pnDlg;
	List<ClanMemberDEntry> listEntry = new List<ClanMemberDEntry>();

	void Start()
	{
		// pnDlg is created before any button handler is registered, because every dialog the
		// handlers open is parented to it.
		pnDlg = NGUITools.AddChild<UIPanel>( gameObject ) ;
		pnDlg.name = "pnDialog";
		pnDlg.cachedTransform.localPosition = new Vector3( 0, 0, -10 );		
		
		GlobalMethod.RegistObjectMessage( btnInvite.gameObject,		gameObject, "OnButtonInvite",		UIButtonMessage.Trigger.OnClick, true );
		GlobalMethod.RegistObjectMessage( btnRecruit.gameObject,	gameObject, "OnButtonRecruit",		UIButtonMessage.Trigger.OnClick, true );
		GlobalMethod.RegistObjectMessage( btnRequests.gameObject,	gameObject, "OnButtonRequests",	UIButtonMessage.Trigger.OnClick, true );
		GlobalMethod.RegistObjectMessage( btnAnnounce.gameObject ,	gameObject, "OnButtonAnnounce",		UIButtonMessage.Trigger.OnClick, true );
		GlobalMethod.RegistObjectMessage( btnDismiss.gameObject,	gameObject, "OnButtonDismiss",		UIButtonMessage.Trigger.OnClick, true );		
	
		UpdateDisplay( null );
	}
	
	void Update()
	{
	}
	
	void OnButtonInvite()
	{
		UIFloatMenu.Close();
		
		CMD_G_FightTeamBase base_data = CurrentClan.GetData<CMD_G_FightTeamBase>(2);// 2:FightTeamBase

		G_FightTeamUpgrade team_upgrade = FightTeamStructs.GetFightTeamUpgrade( base_data.iGrade );
		
		// The dialog opens only while nMember is below iPeopleNum for the current grade; at 20 of
		// 20 the full-team toast is shown instead.
		if(base_data.nMember < team_upgrade.iPeopleNum)
		{
			ClanDlgInvite.Show( pnDlg.gameObject );
		}
		else
		{
			Toast.Show("你的战队已满员，不能邀请成员加入");
		}
	}
	
	void OnButtonRecruit()
	{
		UIFloatMenu.Close();
		
		CMD_G_FightTeamBase base_data = CurrentClan.GetData<CMD_G_FightTeamBase>(2);// 2:FightTeamBase

		G_FightTeamUpgrade team_upgrade = FightTeamStructs.GetFightTeamUpgrade( base_data.iGrade );
		
		if(base_data.nMember < team_upgrade.iPeopleNum)
		{
			ClanDlgRecruit.Show( pnDlg.gameObject );
		}
		else
		{
			Toast.Show("你的战队已满员，不能发布招募信息");
		}
	}
	
	void OnButtonRequests()
	{
		UIFloatMenu.Close();
		
		ClanDlgRequest.Show( pnDlg.gameObject );
	}
	
	void OnButtonAnnounce()
	{
		UIFloatMenu.Close();
		
		ClanDlgAnnounce.Show( pnDlg.gameObject );
	}
	
	void OnButtonDismiss()
	{
		UIFloatMenu.Close();
		
		// Confirming sends "SendDismissClan" to the MasterMessage object.
		MessageBox.Show( MessageBox.MB.CONFIRM, "[FF8401]解散战队[-]" + '\0' + "所有战队成员的贡献度会清空，请慎重考虑！",
						 MasterMessage.Instance.gameObject, "SendDismissClan", null );
	}
	
	protected override IEnumerator InitDisplay()
	{
		yield return null;
		
		Dictionary<long, System.ValueType> dictMember = CurrentClan[6] as Dictionary<long, System.ValueType>;// 6:FightTeamMember
		// With a cached member dictionary the list is built now. Otherwise a server request goes
		// out, and the list stays empty until UpdateDisplay receives the dictionary.
		if( dictMember != null )
		{
			UpdateDisplay( dictMember );
		}
		else
		{
			ClanEventSender.Sender.SendClanListMember();
		}
	}

	void PrepareList( Dictionary<long, System.ValueType> dict )
	{
		AssetBundleLoader.LoadPrefab( "DynamicPrefabs/UIUnit/ClanMemberDEntry", delegate(GameObject go)
		{
			InitList( dict );
		} );
	}
	
	void InitList( Dictionary<long, System.ValueType> dict )
	{	
		// init members
		int nMember = 0;
		// Each value is unboxed to CMD_G_FightTeamMember, so a value of any other type throws
		// InvalidCastException.
		foreach(CMD_G_FightTeamMember memberData in dict.Values)
		{
			ClanMemberDEntry entry = null;
			if( nMember < listEntry.Count )
			{
				entry = listEntry[nMember];
				entry.gameObject.SetActive( true );
			}
			else
			{
				GameObject goMember = AssetBundleLoader.AddChild( "DynamicPrefabs/UIUnit/ClanMemberDEntry", pnClip.gameObject );
				entry = goMember.GetComponent<ClanMemberDEntry>();
				entry.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = pnClip.GetComponent<UIDraggablePanel>();
				
				listEntry.Add( entry );
			}

			entry.Init( CurrentClan, memberData );
			nMember++;
		}
		
		// Hide the pooled rows left over from a larger earlier list.
		for( int k = nMember; k < listEntry.Count; ++k )
		{
			listEntry[k].gameObject.SetActive(false);
		}

		// Layout Row by Row
		int nRow = 0;
		// Members for whom GetStatus(1, iStatus) is true are placed first, then the rest, each at
		// y = -row * ClanMemberDEntry.Size.y.
		for( int i = 0; i < nMember; ++i )
		{
			CMD_G_FightTeamMember memberData = listEntry[i].getData();
			if(ClientData.GetStatus( 1, memberData.iStatus ))
			{
				listEntry[i].transform.localPosition = new Vector3( 0,-nRow * ClanMemberDEntry.Size.y, 0 );
				nRow++;
			}
		}
		
		for( int j = 0; j < nMember; ++j )
		{
			CMD_G_FightTeamMember memberData = listEntry[j].getData();
			if(!ClientData.GetStatus( 1, memberData.iStatus ))
			{
				listEntry[j].transform.localPosition = new Vector3( 0,-nRow * ClanMemberDEntry.Size.y, 0 );
				nRow++;
			}
		}
	}
	
	public override void UpdateDisplay( object obj )
	{
		CalcStatus();
		
		// Button states are refreshed only for a null argument, which Start passes. Dictionary
		// updates leave the buttons as they are.
		if( obj == null )
		{
			UIImageButton[] btns = { btnInvite, btnRecruit, btnRequests, btnAnnounce, btnDismiss };
			// Leaders get colliders on and each button's normal sprite; everyone else gets
			// colliders off and the grey bt_hui sprite.
			foreach( UIImageButton btn in btns )
			{
				if( IsClanLeader )
				{
					btn.GetComponent<BoxCollider>().enabled = true;	
					btn.target.spriteName = btn.normalSprite;
				}
				else
				{
					btn.GetComponent<BoxCollider>().enabled = false;		
					btn.target.spriteName = "bt_hui";
				}
			}
		}
		
		Dictionary<long, System.ValueType> dict = obj as Dictionary<long, System.ValueType>;
		if( dict != null )
		{
			PrepareList( dict );
		}
	}
	
	public void UpdateDialog()
	{
		CalcStatus();
		BaseDlg dlg = pnDlg.GetComponentInChildren<BaseDlg>();
		if( dlg )
		{
			dlg.UpdateDisplay();
		}
	}
	
	/// <summary>
	/// Sends OnClose to the first dialog under pnDlg; nothing happens if none is open.
	/// </summary>
	public void CloseDialog()
	{
		BaseDlg dlg = pnDlg.GetComponentInChildren<BaseDlg>();
		if( dlg )
		{
			dlg.gameObject.SendMessage( "OnClose" );
		}
	}
}
