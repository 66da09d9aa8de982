/*
 * Main clan information page. It fills its labels from the base record (cache key 2) and the grade
 * upgrade table, shows a rank-change arrow and the text of one event log entry, and lists the
 * members in a draggable panel. Buttons open dialogs under a child panel, pnDlg, created in Start,
 * and the announcement button is greyed out for anyone who is not leader. The member list comes
 * from cache key 6; if that is missing, InitDisplay asks the server, and the list is built only
 * when UpdateDisplay later receives the dictionary. Member rows are pooled in listEntry and reused
 * by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClanViewInfo : ClanWndView
{
	public UILabel 				lbFlag;
	public UILabel 				lbName;
	public UILabel 				lbLeader;
	public UILabel 				lbRank;
	public UILabel 				lbMember;
	public UILabel 				lbFood;
	public UILabel 				lbItemRes;
	public UILabel 				lbPower;
	public UILabel 				lbLevel;
	public UILabel 				lbAnnounce;
	public UILabel 				lbEventLog;
	
	public UIImageButton		btnViewSpot;
	public UIImageButton 		btnOtherClan;
	public UIImageButton 		btnDonate;
	public UIImageButton 		btnQuitClan;
	public UIImageButton 		btnUpGrade;
	public UIImageButton 		btnRelic;
	public UIImageButton 		btnAnnounce;
	
	public UISprite		m_spArrow;
	/// <summary>
	/// Parent for the dialogs opened by the buttons; UpdateDialog searches under it for an open
	/// dialog.
	/// </summary>
	UIPanel				pnDlg;
	List<ClanMemberEntry> listEntry = new List<ClanMemberEntry>();
	
	void Awake()
	{
		GuideArrow.Pause();
	}
	
	void Start()
	{
		GlobalMethod.RegistObjectMessage( btnViewSpot.gameObject,	gameObject,	"OnButtonViewSpot",	UIButtonMessage.Trigger.OnClick, true );
		GlobalMethod.RegistObjectMessage( btnOtherClan.gameObject,	gameObject,	"OnButtonOtherClan",	UIButtonMessage.Trigger.OnClick, true );
		GlobalMethod.RegistObjectMessage( btnDonate.gameObject,		gameObject,	"OnButtonDonate",		UIButtonMessage.Trigger.OnClick, true );
		GlobalMethod.RegistObjectMessage( btnQuitClan.gameObject,	gameObject,	"OnButtonQuit",			UIButtonMessage.Trigger.OnClick, true );
		GlobalMethod.RegistObjectMessage( btnUpGrade.gameObject,	gameObject,	"OnButtonUpGrade",		UIButtonMessage.Trigger.OnClick, true );
		GlobalMethod.RegistObjectMessage( btnRelic.gameObject,		gameObject,	"OnButtonRelic",		UIButtonMessage.Trigger.OnClick, true );
		GlobalMethod.RegistObjectMessage( btnAnnounce.gameObject,	gameObject,	"OnButtonAnnounce",	UIButtonMessage.Trigger.OnClick, true );
		
		if( !ClanData.MyData.IsClanLeader( PlayerData.MyData.UserID ) )
		{
			GlobalMethod.SetImageButtonSkin( btnAnnounce, "bt_hui", "bt_hui",  "bt_hui");
			btnAnnounce.collider.enabled = false;
		}
		
		pnDlg = NGUITools.AddChild<UIPanel>( gameObject ) ;
		pnDlg.name = "pnDialog";
		pnDlg.cachedTransform.localPosition = new Vector3( 0, 0, -10 );
		
		// Called with null, so the labels are filled, but InitMembers finds no dictionary and
		// leaves the member list untouched.
		UpdateDisplay( null );
	}
	
	void Update()
	{
	}
	
	void OnButtonViewSpot()
	{
		UIFloatMenu.Close();
		
		ClanDlgSpot.Show( pnDlg.gameObject );
	}
	
	void OnButtonOtherClan()
	{
		MasterWnd.CreateNew( "WndClanList", null, null );
	}
	
	void OnButtonDonate()
	{
		UIFloatMenu.Close();
		
		ClanDlgDonate.Show( pnDlg.gameObject );
	}
	
	void OnButtonQuit()
	{
		UIFloatMenu.Close();
		
		CMD_G_FightTeamBase fightteam = CurrentClan.GetData<CMD_G_FightTeamBase>(2);
		// The leader gets an error box and cannot quit. Anyone else gets a confirm box, which
		// sends "SendQuitClan" to the MasterMessage object.
		if( fightteam.dwBossUID == PlayerInfo.m_dwGameID )
		{
			MessageBox.Show( MessageBox.MB.ERR, "[FF0000]出错了！[-]" + '\0' + "队长不能退出战队。" );
		}
		else
		{
			MessageBox.Show( MessageBox.MB.CONFIRM, "[FF8401]退出战队[-]" + '\0' + "当前贡献度会清空，请慎重考虑！", 
						 MasterMessage.Instance.gameObject, "SendQuitClan", null );
		}
	}
	
	void OnButtonUpGrade()
	{
		ClanDlgFightTeamUpgrade.Create( pnDlg.gameObject );
	}
	
	void OnButtonRelic()
	{
		// Reads the player's own clan through ClanData.MyData rather than CurrentClan.
		CMD_G_FightTeamBase fightteam = ClanData.MyData.GetData<CMD_G_FightTeamBase>();
		
		G_FightTeamUpgrade teamGrade = FightTeamStructs.GetFightTeamUpgrade( fightteam.iGrade );
		
		// When the current grade opens the boss, building 107 must also have a grade above 0. The
		// view then queues a two-step guide arrow, centres the city on that building and closes
		// itself.
		if( teamGrade.iOpenBoss != 0 )
		{		
			if( BuildingManager.GetBuildingData( 107 ).iBuildingGrade > 0 )
			{
				GuideArrow.Clear();
				GuideArrow.Insert( GuideStatus.Success, string.Empty, "OnClick", null, 6, GuideMark.ArrowLayout.Hori );
				GuideArrow.Insert( GuideStatus.Success, "PanelGame/City/BuildingList/107Zaowuzhuyiji", "OnClick", null, 6, GuideMark.ArrowLayout.Vert );
				GuideArrow.Ready();
				
				ScenceMoveScript.MoveChildeToCenter( "PanelGame/City/BuildingList/107Zaowuzhuyiji", null	);
				
				OnClose();
			}
			else
			{
				Toast.Show( "需要拥有造物主遗迹才可进入幻境" );
			}
		}
		else
		{
			// Otherwise, scans upward from the current grade for the first upgrade row whose
			// iOpenBoss is nonzero and toasts that row's iTeamGrade. For example, at grade 3 with
			// the boss opening at 5, grades 3 and 4 miss and 5 hits. The loop ends with an error
			// log when G_GetFightTeamUpgrade returns 0.
			int grade = fightteam.iGrade;
			while(true)
			{
				G_FightTeamUpgrade teamGrade_next = new G_FightTeamUpgrade();
				if( FightTeamStructs.G_GetFightTeamUpgrade( grade, ref teamGrade_next ) == 0 )
				{
					Debug.LogError( "Find FightTeam boss by FightTeam grade fail!!" );
					break;
				}
				else
				{
					if( teamGrade_next.iOpenBoss != 0 )
					{
						Toast.Show( string.Format( "需要战队等级达到{0}才可进入幻境", teamGrade_next.iTeamGrade ) );
						break;
					}
				}
				
				grade += 1;
			}
		}
	}
	
	void OnButtonAnnounce()
	{
		UIFloatMenu.Close();
		
		ClanDlgAnnounce.Show( pnDlg.gameObject );
	}
	
	/// <summary>
	/// The prefab is loaded before InitMembers runs, because new rows are instantiated from it.
	/// </summary>
	void PrepareList( object obj )
	{
		AssetBundleLoader.LoadPrefab( "DynamicPrefabs/UIUnit/ClanMemberEntry", delegate(GameObject go)
		{
			InitMembers( obj );
		} );
	}
	
	void InitMembers( object obj )
	{
		Dictionary<long, System.ValueType> listMember = obj as Dictionary<long, System.ValueType>;
		if( listMember != null )
		{
			// init members
			int nMember = 0;
			// The foreach unboxes each value to CMD_G_FightTeamMember, so a value of any other
			// type throws InvalidCastException.
			foreach(CMD_G_FightTeamMember memberData in listMember.Values)
			{
				ClanMemberEntry entry = null;
				// Pooled rows are reused and reactivated in order. A new row gets a
				// UIDragPanelContents tied to the clip panel so that it scrolls with it.
				if( nMember < listEntry.Count )
				{
					entry = listEntry[nMember];
					entry.gameObject.SetActive( true );
				}
				else
				{
					GameObject goMember = AssetBundleLoader.AddChild( "DynamicPrefabs/UIUnit/ClanMemberEntry", pnClip.gameObject );
					entry = goMember.GetComponent<ClanMemberEntry>();
					entry.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = pnClip.GetComponent<UIDraggablePanel>();

					listEntry.Add( entry );
				}
			
				entry.Init( CurrentClan, memberData );
				nMember++;
			}
			
			// Hide the pooled rows beyond the current member count.
			for( int k = nMember; k < listEntry.Count; ++k )
			{
				listEntry[k].gameObject.SetActive(false);
			}

			// Layout Row by Row
			int nRow = 0;
			// Layout takes two passes. Members for whom GetStatus(1, iStatus) is true come first,
			// then the rest, each on the next row at y = -row * height. With 2 such members out of
			// 5, they take rows 0 and 1 and the others take rows 2 to 4.
			for( int i = 0; i < nMember; ++i )
			{
				CMD_G_FightTeamMember memberData = listEntry[i].getData();
				if(ClientData.GetStatus( 1, memberData.iStatus ))
				{
					listEntry[i].transform.localPosition = new Vector3( 0, -nRow * ClanMemberEntry.Size.y,0 );
					nRow++;
				}
			}
			
			for( int j = 0; j < nMember; ++j )
			{
				CMD_G_FightTeamMember memberData = listEntry[j].getData();
				if(!ClientData.GetStatus( 1, memberData.iStatus ))
				{
					listEntry[j].transform.localPosition = new Vector3( 0, -nRow * ClanMemberEntry.Size.y,0 );
					nRow++;
				}
			}
		}
	}
	
	protected override IEnumerator InitDisplay()
	{
		yield return null;
		
		Dictionary<long, System.ValueType> dictMember = CurrentClan[6] as Dictionary<long, System.ValueType>;
		if( dictMember != null )
		{
			UpdateDisplay( dictMember );
			GuideArrow.Continue();
		}
		else
		{
			ClanEventSender.Sender.SendClanListMember();
		}
	}
	
	public override void UpdateDisplay( object obj )
	{
		CalcStatus();
		
		CMD_G_FightTeamBase	data = CurrentClan.GetData<CMD_G_FightTeamBase>(2);// 2:FightTeamBase

		G_FightTeamUpgrade team_upgrade = FightTeamStructs.GetFightTeamUpgrade( data.iGrade );
		
		lbName.text = Converter.RealTrim( ref data.cFightTeamName );
		lbFlag.text = GlobalMethod.GetFirstChar( lbName.text );
		lbRank.text = "[692A00]排名: [-][0E7300]" + data.iTop + "[-]";
		lbMember.text = "[692A00]成员: [-][0E7300]" + data.nMember + "/" + team_upgrade.iPeopleNum + "[-]";
		lbFood.text = string.Format( "[692A00]资源: [-][0E7300]{0}[-]", data.iResource );
		lbLevel.text = "[692A00]等级: [-][0E7300]" + data.iGrade + "[-]";
		lbLeader.text = "[692A00]队长: [-][0E7300]" + Converter.Bytes2String( data.cBossName ) + "[-]";
		lbPower.text = string.Format( "[692A00]战斗力: [-][0E7300]{0}[-]", data.iFightingPower );
				
		lbAnnounce.text = Converter.Bytes2String( data.cDescription );
		
		// item resource
		G_FightTeamUpgrade teamGrade;
		teamGrade = new G_FightTeamUpgrade();
		// The item requirement is taken from the next grade's upgrade row; if that lookup returns
		// 0, the current grade's row is used instead.
		if( 0 == FightTeamStructs.G_GetFightTeamUpgrade( data.iGrade + 1, ref teamGrade ) )
			FightTeamStructs.G_GetFightTeamUpgrade( data.iGrade, ref teamGrade );
		
		List<G_Resource> listCost = new List<G_Resource>();
		List<G_Resource> listValue = new List<G_Resource>();
		GlobalMethod.PickCostReward( teamGrade.iItemGroupID, listCost, listValue );
		
		int actual_cost = 0;
		foreach( G_Resource item in listCost )
		{
			// Only the cost item with ID 45 counts, and its count is negated for display: a count
			// of -500 shows as 500.
			if( item.iID == 45 )
				actual_cost = -item.iCount;
		}
		
		// When the row used has an iTeamGrade equal to the current grade, the target is shown as
		// "-" instead of a cost.
		lbItemRes.text = string.Format( "[692A00]{0}: [-][0E7300]{1}/{2}[-]",
		                              	Converter.Bytes2String( Item.GetBase( ClanDlgDonate.ClanDonateItemID ).szName ),
		                              	data.iItemCount, data.iGrade == teamGrade.iTeamGrade ? "-" : actual_cost.ToString() );
		
		// rank arrow
		int delta = data.iTop - data.iPrevTop;
		// delta = iTop - iPrevTop. Zero hides the arrow, a positive value picks win_jiantou2 and a
		// negative one win_jiantou1; going from rank 5 to rank 8 gives delta 3.
		if( delta == 0 )
		{
			m_spArrow.gameObject.SetActive( false );
		}
		else
		{
			m_spArrow.gameObject.SetActive( true );
			m_spArrow.spriteName = delta > 0 ? "win_jiantou2" : "win_jiantou1";
		}
		
		// event
		Dictionary<long, System.ValueType> dictEvent = CurrentClan.GetDict(7);//7: FightTeamEventLog
		if( dictEvent.Count > 0 )
		{
			// Looks up the key Count-1, so with keys 0 to n-1 this is the entry with the highest
			// key. If that key is absent, the indexer throws KeyNotFoundException.
			CMD_G_FightTeamEventLog latest_event = (CMD_G_FightTeamEventLog)dictEvent[dictEvent.Count-1];
			lbEventLog.text = EventLogEntry.Parse( Converter.Bytes2String( latest_event.cEventDesc ) );
		}
		else
		{
			lbEventLog.text = string.Empty;
		}
				
		// member list
		PrepareList( obj );
	}
	
	/// <summary>
	/// Refreshes the first dialog found under pnDlg; nothing happens if none is open.
	/// </summary>
	public void UpdateDialog()
	{
		BaseDlg dlg = pnDlg.GetComponentInChildren<BaseDlg>();
		if( dlg )
		{
			dlg.UpdateDisplay();
		}
	}
}
