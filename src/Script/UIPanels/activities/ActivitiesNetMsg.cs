/*
 * Handles the activity, turntable, gift-code and present messages from the game server, and builds
 * the requests the client sends for them. Start registers each main/sub command pair, and
 * OnDestroy removes those registrations. HandleNetMsg dispatches on the main ID and then the sub
 * ID to a private Rcv/Recv method. Those methods decode the byte payload with Converter and write
 * it into the static ActivitiesData and TurntableData stores, or into the master info held by
 * TownMain, then refresh the affected panels. ManagerStatusChange turns activity open, close, wait
 * and update transitions into side effects for three activity types, and the static
 * m_iApplyTurntableID links a draw request to its reward reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using C2_GameMsg;
using Com.Proto;
using UnityEngine;

public class ActivitiesNetMsg : GameMsgHandler
{
	/// <summary>
	/// OPEN, CLOSE and WEIT are compared with and assigned to the server's iTimeStatus, while
	/// UPDATE is passed to ManagerStatusChange by RcvActiveUpdate when an existing activity neither
	/// opens nor closes.
	/// </summary>
	private const int STATUS_UPDATE = 4;
	private const int STATUS_OPEN = 1;
	private const int STATUS_CLOSE = 2;
	private const int STATUS_WEIT = 0;
	/// <summary>
	/// ID of the most recent turntable draw request; RcvTurntableReward looks the turntable up by
	/// this value, so a reward reply is matched to whichever draw was sent last.
	/// </summary>
	private static int m_iApplyTurntableID = 0;
	/// <summary>
	/// Each pair registered here needs a matching case in HandleNetMsg; the present,
	/// present-description, activity-description and reward-update messages come under
	/// MAIN_G_ENTER_ENV, and the rest come under MAIN_G_ACTIVE_EVENT_CITY.
	/// </summary>
	void Start()
	{
		RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_UPDATE);
		RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_REWARD);
		RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_DEL);
		RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_DATA_ERROR);
		RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_BAG_FULL);
		RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_NO_DIAMOND);

		RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_TURNTABLE_UPDATE);
		RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_TURNTABLE_NO_DIAMOND);
		RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_TURNTABLE_NO_GOLD);
		RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_TURNTABLE_NO_TIMES);
		RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_TURNTABLE_REWARD);
		RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_TURNTABLE_BROADCAST);
		RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_CDKEY_INVALID);

		RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_PRESENT_ADD);
		RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ACTIVE_PRESENT);
		RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ACTIVE_PRESENT_DESC);
		RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ACTIVE_DEC);
		RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ACTIVE_REWARD_UPDATE);
		RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_PRESENT_ERROR);                                                                            
        RegisterNetEvent(CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_PRESENT_SUC);                                                                              
	}

	public override void HandleNetMsg( CMD_Net_Mes netData )
	{
        Debug.Log((CMD_GAME)netData.dwSubID);
		// Unknown sub IDs under MAIN_G_ENTER_ENV fall through silently, but unknown sub IDs under
		// the event-city main ID and unknown main IDs log an error.
		switch ( (CMD_GAME)netData.dwMainID )
		{
		case CMD_GAME.MAIN_G_ENTER_ENV:
			switch ( (CMD_GAME)netData.dwSubID )
			{
			case CMD_GAME.SUB_G_ACTIVE_PRESENT:
				RecvActivePresent( netData.byteData );
				break;
			case CMD_GAME.SUB_G_ACTIVE_PRESENT_DESC:
				SUB_G_ACTIVE_PRESENT_DESC( netData.byteData );
				break;
			case CMD_GAME.SUB_G_ACTIVE_DEC:
				SUB_G_ACTIVE_DEC(netData.byteData);
				break;
			case CMD_GAME.SUB_G_ACTIVE_REWARD_UPDATE:
				SUB_G_ACTIVE_REWARD_UPDATE(netData.byteData);
				break;
			default:
				break;
			}
			break;
		case CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY:
			switch ( (CMD_GAME)netData.dwSubID )
			{
			case CMD_GAME.SUB_G_ACTIVE_UPDATE:
				RcvActiveUpdate( netData.byteData );
				break;
			case CMD_GAME.SUB_G_ACTIVE_REWARD:
				RcvActiveReward( netData.byteData );
				break;
			case CMD_GAME.SUB_G_ACTIVE_DEL:
				RcvActiveDel( netData.byteData );
				break;
			case CMD_GAME.SUB_G_ACTIVE_DATA_ERROR:
				Toast.Show("活动配置错误", null);
				break;
			case CMD_GAME.SUB_G_ACTIVE_BAG_FULL:
				RcvActiveBagFull( netData.byteData );
				break;
			case CMD_GAME.SUB_G_ACTIVE_NO_DIAMOND:
				RcvActiveNoDiamond( netData.byteData );
				break;
			case CMD_GAME.SUB_G_TURNTABLE_UPDATE:
				RcvTurntableUpdate( netData.byteData );
				break;
			case CMD_GAME.SUB_G_TURNTABLE_NO_DIAMOND:
				RcvTurntableNoDiamond( netData.byteData );
				break;
			case CMD_GAME.SUB_G_TURNTABLE_NO_GOLD:
				RcvTurntableNoGold( netData.byteData );
				break;
			case CMD_GAME.SUB_G_TURNTABLE_NO_TIMES:
				RcvTurntableNoTimes( netData.byteData );
				break;
			case CMD_GAME.SUB_G_TURNTABLE_REWARD:
				RcvTurntableReward( netData.byteData );
				break;
			case CMD_GAME.SUB_G_CDKEY_INVALID:
				RcvCDKeyInValid( netData.byteData );
				break;
			case CMD_GAME.SUB_G_TURNTABLE_BROADCAST:
				RcvTurntableBroadcast( netData.byteData );
				break;
			case CMD_GAME.SUB_G_ACTIVE_PRESENT_SUC:
				RecvPresentSuc( netData.byteData );
				break;
			case CMD_GAME.SUB_G_ACTIVE_PRESENT_ERROR:
				RecvPresentError( netData.byteData );
				break;
			case CMD_GAME.SUB_G_ACTIVE_PRESENT_ADD:
				SUB_G_ACTIVE_PRESENT_ADD(netData.byteData);
				break;
			default:
				Debug.LogError("error msg !");
				break;
			}
			break;
		default:
			Debug.LogError("error msg !");
			break;
		}
	}

	/// <summary>
	/// Removes the registrations made in Start, so no further messages are routed to this destroyed
	/// handler.
	/// </summary>
	void OnDestroy()
	{
		UnregisterNetEventSelf();
	}

	/// <summary>
	/// The payload is an array of present records, added to ActivitiesData in one call; their
	/// descriptions arrive separately through SUB_G_ACTIVE_PRESENT_DESC.
	/// </summary>
	void RecvActivePresent( byte[] bData )
	{
		CMD_G_Present[] param = Converter.Bytes2Structs<CMD_G_Present>( bData, 0 );
		ActivitiesData.AddPresentData( param );
	}

	void SUB_G_ACTIVE_PRESENT_DESC( byte[] bData )
	{
		CMD_G_PresentDesc[] param = Converter.Bytes2Structs<CMD_G_PresentDesc>(bData, 0);
		ActivitiesData.AddPresentDesc(param);
	}

	void SUB_G_ACTIVE_DEC( byte[] bData )
	{
		ActiveDsc[] param = Converter.Bytes2Structs<ActiveDsc>( bData );
		foreach ( ActiveDsc de in param )
		{
			ActivitiesData.ChangeActivitesTime( de );
		}
	}

	void SUB_G_ACTIVE_REWARD_UPDATE( byte[] bData )
	{
		G_ActiveEventReward[] param = Converter.Bytes2Structs<G_ActiveEventReward>( bData );
		foreach ( G_ActiveEventReward de in param )
		{
			ActivitiesData.ChangeActivitesReward( de );
		}
	}

	/// <summary>
	/// Merges a batch of activity states into ActivitiesData and reports each activity's transition
	/// to ManagerStatusChange, then refreshes the activity panels once after the whole batch.
	/// </summary>
	void RcvActiveUpdate( byte[] bData )
	{
		CMD_G_ActiveEventRewardUpdate[] temp = Converter.Bytes2Structs<CMD_G_ActiveEventRewardUpdate>( bData, 0 );
		CMD_G_ActiveEventRewardUpdate S_S_T = new CMD_G_ActiveEventRewardUpdate();
		foreach ( CMD_G_ActiveEventRewardUpdate call in temp )
		{
			S_S_T = call;

			// A negative remaining time is clamped to zero and the activity is treated as waiting;
			// for example, iTime -5 with status 1 becomes iTime 0 with status WEIT.
			if ( S_S_T.iTime < 0 )
			{
				S_S_T.iTime = 0;
				S_S_T.iTimeStatus = STATUS_WEIT;
			}

			ActivitiesData data = ActivitiesData.GetByID( S_S_T.iActiveID );

			if ( data == null )
			{
				bool bInited = false;
				data = ActivitiesData.AddData( S_S_T, ref bInited );

				// When AddData reports bInited, the new activity is reported to
				// ManagerStatusChange as closed, whatever status the server sent.
				if ( bInited )
				{
					S_S_T.iTimeStatus = STATUS_CLOSE;
				}

				ManagerStatusChange( data.GetActivityType(), S_S_T.iTimeStatus );
			}
			else
			{
				int iManagerStatus = 0;

				// The transition is judged against the state held before UpdateState runs. Open to
				// not-open gives CLOSE, not-open to open gives OPEN, and anything else, such as
				// open staying open, gives UPDATE.
				if ( data.GetOpenStatus() == ActivityStatusControl.E_Status.eOpen && S_S_T.iTimeStatus != STATUS_OPEN )
				{
					iManagerStatus = STATUS_CLOSE;
				}
				else if ( data.GetOpenStatus() != ActivityStatusControl.E_Status.eOpen && S_S_T.iTimeStatus == STATUS_OPEN )
				{
					iManagerStatus = STATUS_OPEN;
				}
				else
				{
					iManagerStatus = STATUS_UPDATE;
				}

				data.UpdateState( S_S_T );

				ManagerStatusChange( data.GetActivityType(), iManagerStatus );
			}
		}

        MasterWnd.UpdateDisplay<ActivitiesMainPanel>(new CMD_G_ActiveEventRewardUpdate());
		MasterWnd.UpdateDisplay<AccumulateChargePanel>( null );
		FamilyReunionDinner.UpdateDinner();
		MainUI.UpdateLayout( null );
		ActivityButtonList.UpdateDisplay();
	}

	/// <summary>
	/// Applies a reward reply: the server's resource totals overwrite the master info, and then the
	/// activity's claim state is updated.
	/// </summary>
	void RcvActiveReward( byte[] bData )
	{
		CMD_G_ActiveEventReward S_S_T = Converter.Bytes2Struct<CMD_G_ActiveEventReward>( bData );
		CMD_G_MasterData master = TownMain.GetMasterInfo();
		// The reply carries totals rather than deltas, so each field replaces the stored value.
		master.iGold = S_S_T.iGold;
		master.iFood = S_S_T.iFood;
		master.iGradeXp = S_S_T.iXP;
		master.iPotential = S_S_T.iTalent;
		master.iRankXp = S_S_T.iPrestige;
		master.iStamina = S_S_T.iStamina;
		master.iDiamond = S_S_T.iDiamod;
		TownMain.SetMasterInfo( master, false );
		ActivitiesData data = ActivitiesData.GetByID( S_S_T.iAEID );
		CMD_G_ActiveEventRewardUpdate newData = data != null ? data.GetNetData() : new CMD_G_ActiveEventRewardUpdate();
		newData.iActiveID = S_S_T.iAEID;

		// An unknown activity ID is added as a fresh record that carries only that ID.
		if ( data == null )
		{
			bool bInited = false;
			ActivitiesData.AddData( newData, ref bInited );
		}
		else
		{
			// Any activity other than the red bag is marked rewarded after a single claim.
			if ( data.GetActivityType() != ActivitiesData.RED_BAG_ACTIVITY )
			{
				newData.iActiveStatus = ST_ActiveEventStatus.ACTIVE_STATUS_REWARDED;
			}
			else
			{
				// A red bag with more than one claim left is passed on unchanged; on its last
				// claim its quantity rises by one and it is marked rewarded.
				if ( data.GetLeftTimes() > 1 )
				{

				}
				else
				{
					newData.iActiveQuanity += 1;
					newData.iActiveStatus = ST_ActiveEventStatus.ACTIVE_STATUS_REWARDED;
				}
			}

			data.UpdateState( newData );
		}
		MasterWnd.UpdateDisplay<ActivitiesMainPanel>( newData );
		MasterWnd.UpdateDisplay<BuyGiftBagPanel>( null );
		FamilyReunionDinner.UpdateDinner();
		MainUI.UpdateLayout( null );
		ActivityButtonList.UpdateDisplay();
	}

	/// <summary>
	/// Removes each listed activity; only the activities that existed report CLOSE to
	/// ManagerStatusChange, which for a red bag stops all worker activity.
	/// </summary>
	void RcvActiveDel( byte[] bData )
	{
		CMD_G_ActiveEventRewardUpdate[] temp = Converter.Bytes2Structs<CMD_G_ActiveEventRewardUpdate>( bData, 0 );
		ActivitiesData data = null;

		foreach ( CMD_G_ActiveEventRewardUpdate call in temp )
		{


			data = ActivitiesData.Remove( call.iActiveID );

			if ( data != null )
			{
				ManagerStatusChange( data.GetActivityType(), STATUS_CLOSE );
			}
		}

        MasterWnd.UpdateDisplay<ActivitiesMainPanel>(new CMD_G_ActiveEventRewardUpdate());
		MainUI.UpdateLayout( null );
	}

	void RcvActiveBagFull( byte[] bData )
	{
		Toast.Show( "背包已满，请先清理背包" , null);
	}

	void RcvActiveNoDiamond( byte[] bData )
	{
		Toast.Show( "您的钻石不足，请充值" , null);
	}

	/// <summary>
	/// Upserts each turntable by ID: an unknown ID is added and a known one has its data replaced.
	/// The lookup has to come first because AddTurntable uses Dictionary.Add, which throws on a
	/// duplicate key.
	/// </summary>
	void RcvTurntableUpdate( byte[] bData )
	{
		CMD_G_TurntableInfo[] param = Converter.Bytes2Structs<CMD_G_TurntableInfo>( bData );
		TurntableData data = null;

		foreach ( CMD_G_TurntableInfo info in param )
		{
			data = TurntableData.FindTurnTableByType( info.iTurntableID );

			if ( data == null )
			{
				data = TurntableData.AddTurntable( info );
			}
			else
			{
				data.SetNewData( info );
			}
		}
	}

	/// <summary>
	/// Each turntable failure reply resets the lottery panel through TurntableError before showing
	/// the reason in a toast.
	/// </summary>
	void RcvTurntableNoDiamond( byte[] bData )
	{
		LotteryActivitiesPanel.TurntableError();
		Toast.Show( "您的钻石不足，请充值！" , null);
	}

	void RcvTurntableNoGold( byte[] bData )
	{
		LotteryActivitiesPanel.TurntableError();
		Toast.Show( "您的金币不足，请去淘金！" , null);
	}

	void RcvTurntableNoTimes( byte[] bData )
	{
		LotteryActivitiesPanel.TurntableError();
		Toast.Show( "您的次数已用完！" , null);
	}

	/// <summary>
	/// Completes a draw: the reply's iAEID is the winning reward index, which is stored through
	/// ReduseTime; that call also counts the draw as used.
	/// </summary>
	void RcvTurntableReward( byte[] bData )
	{
		CMD_G_ActiveEventReward S_S_T = Converter.Bytes2Struct<CMD_G_ActiveEventReward>( bData );
		// If no turntable matches the last requested ID, the error is logged and the reply is
		// dropped, leaving the master info unchanged.
		TurntableData data = TurntableData.FindTurnTableByType( m_iApplyTurntableID );

		if ( data == null )
		{
			Debug.LogError( "error type = " + m_iApplyTurntableID );
			return;
		}

		Debug.Log( "Turn: " + S_S_T.iAEID );
		data.ReduseTime( S_S_T.iAEID );
		CMD_G_MasterData master = TownMain.GetMasterInfo();
		master.iGold = S_S_T.iGold;
		master.iFood = S_S_T.iFood;
		master.iGradeXp = S_S_T.iXP;
		master.iPotential = S_S_T.iTalent;
		master.iRankXp = S_S_T.iPrestige;
		master.iStamina = S_S_T.iStamina;
		master.iDiamond = S_S_T.iDiamod;
		MasterData.Status = MasterData.MasterStatus.STAT_TURNTABLE;
		TownMain.SetMasterInfo( master, false );
		LotteryActivitiesPanel.TurntalbeRun();

		// The button list is refreshed only once the normal turntable has no draws left.
		if ( TurntableData.FindTurnTableByType( (int)TurntableData.E_TurntableID.eNomal ).GetLeftTime() <= 0 )
		{
			ActivityButtonList.UpdateDisplay();
		}
	}

	void RcvCDKeyInValid( byte[] bData )
	{
		Toast.Show( "无效的CDKEY！,请确认输入正确！", null);
	}

	/// <summary>
	/// Adds the draw announcement to the turntable history and always posts it as a system chat
	/// message; the turntable panel is refreshed only when the nickname comparison with the
	/// player's own nickname returns false.
	/// </summary>
	void RcvTurntableBroadcast( byte[] bData )
	{
		CMD_G_TurntableBroadcast param = Converter.Bytes2Struct<CMD_G_TurntableBroadcast>( bData );
		string str = TurntableData.AddBroadcast( param );

		if ( !Converter.BytesCompare_Base64( TownMain.MasterInfo.cNickName, param.cNickName ) )
		{
			MasterWnd.UpdateDisplay<TurntablePanel>( null );
		}

        ChatMessage.BroadSystemMsg(str, ChatMessage.Tag_Transmit, ChatMessage.Button_Normal, 0);
	}

	/// <summary>
	/// The payload is just the present index; that entry is removed from ActivitiesData before the
	/// compensation panel, the master window and the main UI are redrawn.
	/// </summary>
	void RecvPresentSuc( byte[] bData )
	{
		int index = Converter.Bytes2Int( bData );
		Toast.Show( "奖励领取成功!", null);
		ActivitiesData.DeleteOne( index );
		MasterWnd.UpdateDisplay<CompensationPanel>( null );
		MasterWnd.Wnd.UpdateDisplay( null );
		MainUI.UpdateLayout( null );
	}

	void RecvPresentError( byte[] bData )
	{
		Toast.Show("该奖励已领取过了!", null);
	}

	/// <summary>
	/// Splits one added present into a present record and a description record, linked by their
	/// shared iSLotID, in the same two stores that the bulk present messages fill.
	/// </summary>
	void SUB_G_ACTIVE_PRESENT_ADD( byte[] bData )
	{
		CMD_G_PresentAdd addData = Converter.Bytes2Struct<CMD_G_PresentAdd>( bData );
		ActivitiesData.AddPresentData( new CMD_G_Present
		{
			dwUID = addData.dwUID,
			iIndex = addData.iIndex,
			iP_Count = addData.iP_Count,
			iP_ID = addData.iP_ID,
			iSLotID = addData.iSLotID, } );
		ActivitiesData.AddPresentDesc( new CMD_G_PresentDesc
		{
			iSLotID = addData.iSLotID,
			cDesc = addData.cDesc,
		} );
		MasterWnd.UpdateDisplay<CompensationPanel>( null );
		MasterWnd.Wnd.UpdateDisplay( null );
		MainUI.UpdateLayout( null );
	}

	/// <summary>
	/// Checks run in this order: missing data, complete state not 1, no claims left, then activity
	/// not open. The first failure shows a toast and returns false without sending anything.
	/// </summary>
	public static bool SendActiveRequest( ActivitiesData data )
	{
		if ( data == null )
		{
            Toast.Show("此活动未开启或已关闭！", null);
			return false;
		}

		if ( data.GetCompeleteState() != 1 )
		{
            Toast.Show("点你妹啊，我的红包早被你抢走了！", null);
			return false;
		}

		if ( data.GetLeftTimes() <= 0 )
		{
            Toast.Show("点你妹啊，我的红包早被你抢走了！", null);
			return false;
		}

		if ( data.GetOpenStatus() != ActivityStatusControl.E_Status.eOpen )
		{
            Toast.Show("此活动未开启或已关闭！", null);
			return false;
		}

		SendActiveRequest( data.GetID() );
		return true;
	}

	/// <summary>
	/// Sends the claim for an activity ID without any client-side checks, stamping the current
	/// player's game ID.
	/// </summary>
	public static void SendActiveRequest( int iID )
	{
		CMD_G_ActiveEventRewardRequest request = new CMD_G_ActiveEventRewardRequest();
		request.dwUserID = PlayerInfo.m_dwGameID;
		request.iActiveID = iID;
		byte[] Data = Converter.Struct2Bytes<CMD_G_ActiveEventRewardRequest>( request );
		HandleGameNetMessage.SendNetData( Data, CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_REWARD_REQUEST );
	}

	public static void SendVerficationApply( string strTel )
	{
	}

	public static void SendVerficationConfirm( string strVerfication )
	{
    }

	/// <summary>
	/// The ID is stored in m_iApplyTurntableID before sending, so that RcvTurntableReward can find
	/// the turntable when the reward arrives.
	/// </summary>
	public static void SendTurntableDraw( int iID )
	{
		CMD_G_TurntableDrawRequest request = new CMD_G_TurntableDrawRequest();
		request.dwUserID = PlayerInfo.m_dwGameID;
		request.iTurntableID = iID;
		m_iApplyTurntableID = iID;
		byte[] Data = Converter.Struct2Bytes<CMD_G_TurntableDrawRequest>( request );
		HandleGameNetMessage.SendNetData( Data, CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_TURNTABLE_DRAW );
	}

	public static void SendCDKeyRequest( string strKey )
	{
		CMD_G_CDKEYReward request = new CMD_G_CDKEYReward();
		// The key travels in a fixed 32-byte field and is copied up to 32 bytes of its UTF-8 form.
		// A 40-byte key keeps only its first 32 bytes, and a 10-byte key is followed by 22 zero
		// bytes.
		request.cCDKEY = new byte[ 32 ];
		request.dwUserID = PlayerInfo.m_dwGameID;
		byte[] src = Encoding.UTF8.GetBytes( strKey );
		Array.Copy( src, request.cCDKEY, src.Length > request.cCDKEY.Length ? request.cCDKEY.Length : src.Length );
		byte[] Data = Converter.Struct2Bytes<CMD_G_CDKEYReward>( request );
		HandleGameNetMessage.SendNetData( Data, CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_CDKEY_REWARD );
	}

	/// <summary>
	/// Resends the stored present at iIndex with the current player's game ID written into dwUID.
	/// </summary>
	public static void SendPresentApply( int iIndex )
	{
		CMD_G_Present request = ActivitiesData.GetPresentData( iIndex );
		request.dwUID = PlayerInfo.m_dwGameID;
		byte[] Data = Converter.Struct2Bytes<CMD_G_Present>( request );
		HandleGameNetMessage.SendNetData( Data, CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_ACTIVE_PRESENT );
	}

	/// <summary>
	/// Maps an activity transition to side effects for the red bag, year-seven and hallow activity
	/// types; every other type is ignored.
	/// </summary>
	static void ManagerStatusChange( int iType, int iStatus )
	{
		switch ( iType )
		{
		case ActivitiesData.RED_BAG_ACTIVITY:

			// For the red bag, UPDATE calls DeleteRedBag(1), OPEN sends up to the master's
			// iMaxWorker workers into the red-bag state and posts a system message, and CLOSE or
			// WEIT stops all work.
			if ( iStatus == STATUS_UPDATE )
			{
				WorkerMain.DeleteRedBag(1);
			}
			else if ( iStatus == STATUS_OPEN )
			{
				WorkerMain.StartWork( null, 0, TownMain.GetMasterInfo().iMaxWorker, E_WorkerMainState.eRedBag, E_GoToWorkType.eNomal );
                ChatMessage.BroadSystemMsg("[ff0000]有些不守规矩的工人多拿了红包，正在城里乱跑呢，领主大人赶紧揪出这些贪婪的家伙吧。[-]", ChatMessage.Tag_NoneButton, ChatMessage.Button_Normal, 0);
			}
			else if ( iStatus == STATUS_CLOSE || iStatus == STATUS_WEIT )
			{
				WorkerMain.AllStopWork();
			}
			break;

		case ActivitiesData.YEAR_SEVEN_MODEL_ACTIVITY:

			// Any status except WEIT refreshes the dinner, and OPEN also posts a system message.
			if ( iStatus != STATUS_WEIT )
			{
				FamilyReunionDinner.UpdateDinner();
			}
			if ( iStatus == STATUS_OPEN )
			{
				ChatMessage.BroadSystemMsg("[ff0000]年夜饭已经全部上桌了，小伙伴们赶紧坐好大吃大喝吧。（除夕，19:00~22:00和元宵节19:00~22:00可以免费领取年夜饭！）[-]", ChatMessage.Tag_NoneButton, ChatMessage.Button_Normal, 0);
			}
			break;

		case ActivitiesData.HALLOW:
			if ( iStatus == STATUS_OPEN )
			{
				// Opening starts a countdown from the status time of the first activity of this
				// type.
				ActivitiesData data = ActivitiesData.GetFirstDataByType( iType );
				TimeCountDown.Create( (int)data.GetStatusTime() );
			}
			break;
		default:
			break;
		}
	}
}
