/*
 * Shows the clan's crusade lineup. It builds a row of member slots from the clan's member
 * dictionary (cache key 6) and fills the crusade slots from the dwElite array of the base record
 * (cache key 2). Only the clan leader gets working Save and Reset buttons; for anyone else they
 * are greyed and their colliders turned off. Save sends the user IDs now sitting in the crusade
 * slots, and Reset returns every non-boss lineup member to its member slot. UpdateDisplay re-reads
 * the elite list, marks the member slots that are in the lineup and totals their fighting power.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClanViewCrusade : ClanWndView
{
	public UIImageButton	btnSave;
	public UIImageButton	btnReset;
	public CrusadeSlot[]	slotCrusade;
	public UILabel			lbPower;

	/// <summary>
	/// Member slots keyed by user ID, filled as each slot is created in InitDisplay and read by
	/// Reset, UpdateDisplay and FindSlot; Dictionary.Add throws if the same user ID comes twice.
	/// </summary>
	Dictionary<uint, ClanMemberSlot> slotMember = new Dictionary<uint, ClanMemberSlot>();
	
	void Start()
	{
		if( IsClanLeader )
		{
			GlobalMethod.RegistObjectMessage( btnSave.gameObject,  gameObject, "OnButtonSave",	UIButtonMessage.Trigger.OnClick, true );
			GlobalMethod.RegistObjectMessage( btnReset.gameObject, gameObject, "OnButtonReset",	UIButtonMessage.Trigger.OnClick, true );
		}
		else
		{
			btnSave.GetComponent<BoxCollider>().enabled	= false;		btnSave.target.spriteName		= "bt_hui";
			btnReset.GetComponent<BoxCollider>().enabled	= false;		btnReset.target.spriteName	= "bt_hui";
		}
		
		CalcStatus();
	}
	
	void Update()
	{
	}
	
	void OnButtonSave()
	{
		CMD_G_FightTeam_Crusade cmd = new CMD_G_FightTeam_Crusade();
		// Each entry lines up with the crusade slot at the same index, and an empty slot leaves
		// its entry at the uint default of 0.
		cmd.dwPlayerID	= new uint[3];
		cmd.dwUserID	= PlayerInfo.m_dwGameID;
		cmd.dwFTID		= CurrentClan.ClanID;

		for( int i = 0; i < slotCrusade.Length; ++i )
		{
			if( slotCrusade[i].Obj )
				cmd.dwPlayerID[i] = slotCrusade[i].Obj.Data.UserID;
		}
		
		ClanEventSender.Sender.SendClanCrusade( cmd );
	}
	
	void OnButtonReset()
	{
		CMD_G_FightTeamBase base_data = CurrentClan.GetData<CMD_G_FightTeamBase>(2);
		
		foreach( CrusadeSlot slot in slotCrusade )
		{
			if( slot.Obj )
			{
				// The boss stays in the lineup. Every other member has its slot labels cleared and
				// is handed back to its own member slot; the dictionary indexer throws
				// KeyNotFoundException if that user ID has no member slot.
				if( slot.Obj.Data.UserID != base_data.dwBossUID )
				{
					slot.lbName.text = string.Empty;
					slot.lbPower.text = string.Empty;
					
					slotMember[slot.Obj.Data.UserID].PutObj( slot.Obj, null, null );
				}
			}
		}
	}
	
	protected override IEnumerator InitDisplay()
	{
		yield return null;
		
		int idx = 0;
		// Each value in this dictionary is a boxed CMD_G_FightTeamMember, unboxed below.
		Dictionary<long, System.ValueType> dict = CurrentClan[6] as Dictionary<long, System.ValueType>;
		foreach( System.ValueType value in dict.Values )
		{
			CMD_G_FightTeamMember data = (CMD_G_FightTeamMember)value;
			
			Slot<ClanMember, CLI_ClanMember>.Create<ClanMemberSlot>( pnClip.gameObject, new CLI_ClanMember( CurrentClan.ClanID, data.dwUserID ),
			"DynamicPrefabs/UIUnit/ClanMemberSlot",	(s) =>
			{
				ClanMemberSlot slot = s as ClanMemberSlot;
				// idx is captured by the callback, so slots sit 130 units apart in the order the
				// callbacks run: the third one lands at x = 260.
				slot.transform.localPosition = new Vector3( idx++ * 130, 0, 0 );
				slotMember.Add( slot.Obj.Data.UserID, slot );
			} );
		}
		
		UpdateDisplay( null );
	}
	
	public override void UpdateDisplay( object obj )
	{
		CalcStatus();
		int power = 0;
		
		CMD_G_FightTeamBase base_data = CurrentClan.GetData<CMD_G_FightTeamBase>(2);
		uint uClanID = CurrentClan.ClanID;
		
		// Clear every mark first so that only the current elites end up flagged.
		foreach( ClanMemberSlot member in slotMember.Values )
		{
			member.InArray = false;
		}
		
		// dwElite[i] feeds slotCrusade[i]. A 0 entry means the position is empty, and whatever
		// that crusade slot held is removed.
		for( int i = 0; i < base_data.dwElite.Length; ++i )
		{
			if( base_data.dwElite[i] != 0 )
			{
				slotCrusade[i].AddObj( new CLI_ClanMember( uClanID, base_data.dwElite[i] ) );
				
				ClanMemberSlot slot;
				if( slotMember.TryGetValue( base_data.dwElite[i], out slot ) )
				{
					slot.InArray = true;
				}
				else
				{
					Debug.LogError( "Unexist Fightteam Elite: " + base_data.dwElite[i] );
				}
				
				// power adds up iFightingPower over the nonzero elites; for example, elites of
				// 1200 and 800 show 2000.
				CMD_G_FightTeamMember member_data = CurrentClan.GetData<CMD_G_FightTeamMember>( 6, base_data.dwElite[i] );
				power += member_data.iFightingPower;
			}
			else
				slotCrusade[i].RemoveObj();
		}
		
		lbPower.text = "[692A00]出阵战斗力: [-][0E7300]" + power + "[-]";
	}
	
	/// <summary>
	/// Returns null when no member slot exists for uid.
	/// </summary>
	public ClanMemberSlot FindSlot( uint uid )
	{
		ClanMemberSlot slot = null;
		slotMember.TryGetValue( uid, out slot );
		return slot;
	}
}
