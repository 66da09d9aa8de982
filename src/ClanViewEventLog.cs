/*
 * Lists the clan event log (cache key 7) as pooled EventLogEntry rows inside a draggable clip
 * panel, filtered by a set of checkboxes. InitDisplay shows the cached log if one exists and
 * otherwise asks the server for it. UpdateDisplay loads the entry prefab first, then rebuilds the
 * rows. Rows are reused by index from listEvent, nEvent counts how many the last rebuild filled,
 * and the rest are hidden. The guide arrow is paused in Awake and resumed only on the cached-data
 * path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClanViewEventLog : ClanWndView
{
	public UICheckbox[]	cks;
	
	UIDraggablePanel		draggablePanel;

	/// <summary>
	/// Number of rows at the front of listEvent filled by the last rebuild; Filter looks at no
	/// others.
	/// </summary>
	private int			nEvent;
	List<EventLogEntry>	listEvent = new List<EventLogEntry>();
	
	void Awake()
	{
		GuideArrow.Pause();
	}
	
	void Start()
	{
		draggablePanel = pnClip.GetComponent<UIDraggablePanel>();
		
		CalcStatus();
	}
	
	void Update()
	{
	}
	
	void OnActivate( bool bChecked )
	{
		if( bChecked )
		{
			// The first checked box decides the filter: ckClanEvent shows entries whose iReport is
			// nonzero, and any other checked box shows the entries whose iReport is 0.
			foreach( UICheckbox ck in cks )
			{
				if( ck.isChecked )
				{
					if( ck.name == "ckClanEvent" )
					{
						Filter( true );
					}
					else
					{
						Filter( false );
					}
					break;
				}
			}
		}
	}
	
	void Filter( bool eventID )
	{
		List<EventLogEntry> list = new List<EventLogEntry>();
		for( int i = 0; i < nEvent; ++i )
		{
			EventLogEntry entry = listEvent[i];
			int			  iReport = entry.getData().iReport;
			
			if( ( eventID && iReport != 0 ) || ( !eventID && iReport == 0 ) )
			{
				entry.gameObject.SetActive( true );
				list.Add( entry );
			}
			else
			{
				entry.gameObject.SetActive( false );
			}
		}
		
		for( int i = 0; i < list.Count; ++i )
		{
			// Visible rows are stacked so the last one sits at y = 0. With 3 rows of height 40
			// they land at y = -80, -40 and 0.
			list[i].cachedTransform.localPosition = new Vector3( 0, (i + 1 - list.Count) * EventLogEntry.Size.y, 0 );
		}

		// Resets the scroll position after rows were hidden and moved, so the panel fits the new
		// content.
		draggablePanel.ResetPosition();
	}
	
	protected override IEnumerator InitDisplay()
	{
		yield return null;
		
		Dictionary<long, System.ValueType> dict = CurrentClan[7] as Dictionary<long, System.ValueType>;
		if( dict != null )
		{
			UpdateDisplay( dict );
			GuideArrow.Continue();
		}
		else
		{
			ClanEventSender.Sender.SendClanListEventLog();
		}
	}
	
	void updateDisplay( Dictionary<long, System.ValueType> dict )
	{
		nEvent = 0;
		foreach( var val in dict )
		{
			// A value of any other type ends the rebuild at once, without hiding leftover rows or
			// reapplying the filter.
			if( !( val.Value is CMD_G_FightTeamEventLog ) )
			{
				return;	
			}
			else
			{
				CMD_G_FightTeamEventLog data = (CMD_G_FightTeamEventLog)val.Value;
				
				EventLogEntry entry = null;
				
				if( nEvent < listEvent.Count )
				{
					entry = listEvent[nEvent];
				}
				else
				{
					GameObject goTroop	= AssetBundleLoader.AddChild( "DynamicPrefabs/UIUnit/EventLogEntry", pnClip.gameObject );
					entry = goTroop.GetComponent<EventLogEntry>();
					
					UIDragPanelContents drag_contents = entry.gameObject.AddComponent<UIDragPanelContents>();
					drag_contents.draggablePanel = draggablePanel;
					
					listEvent.Add( entry );
				}
				
				// The dictionary key is passed to the entry as an int and also becomes the row's
				// GameObject name.
				entry.Init( CurrentClan, (int)val.Key, data );
				entry.name = val.Key.ToString();
				
				++nEvent;
			}
		}
		
		for( int k = nEvent; k < listEvent.Count; ++k )
		{
			listEvent[k].gameObject.SetActive( false );
		}

		OnActivate( true );
	}
	
	public override void UpdateDisplay( object obj )
	{
		CalcStatus();
		
		Dictionary<long, System.ValueType> dict = obj as Dictionary<long, System.ValueType>;
		if( dict != null )
		{
			// Rows are built only once the prefab has loaded, because new rows are instantiated
			// from it. A non-dictionary argument only recomputes status.
			AssetBundleLoader.LoadPrefab( "DynamicPrefabs/UIUnit/EventLogEntry", delegate(GameObject go)
			{
				updateDisplay( dict );
			} );
		}
	}
}
