/*
 * One of three position slots in a team room, holding a TeamUser item. Awake attaches drag and
 * long-press components, so an item is picked up only by a long press. Releasing it over another
 * active slot destroys the dragged copy and sends the server a reordered position list; any other
 * release uses base handling. A plain click on another player's slot opens a social popup, with
 * owner options when the local player owns the room. InterfaceInit fills the labels, and ReadyInit
 * sets the status badge.
 */
using UnityEngine;

public class TeamUserSlot : Slot<TeamUser, TeamUserStruct>
{
	protected const float clickDuration = 0.2f;

	public UILabel mLabelName;
	public UISprite mSpriteHead;
	public UILabel mLabelGrade;
	public UILabel mLabelPowerValue;

	public GameObject mGoStatus;
	public GameObject mGoUserInfo;

	protected bool bClicked;
	protected float clickTime;

	/// <summary>
	/// Shared by all slots. Awake resets it to -1, and a long press sets it to the pressed user's
	/// position order.
	/// </summary>
	public static int selectID = -1;

	#region 移动

	public static uint mDstID;
	public static uint mSrcID;

	#endregion

	#region 属性

	private readonly string[] statusSprites =
	{
		"win_hongtiao", "win_lantiao"
	};

	#endregion

	void Awake()
	{
		dragObj = this.gameObject.AddComponent<UIDragObject>();
		gameObject.AddComponent<Longpress>();
		dragObj.dragEffect = UIDragObject.DragEffect.None;
		dragObj.momentumAmount = 0;
		// 解决切换时地图大小一UIRoot缩放比就出问题的情况。
		dragObj.scale = Vector3.zero;

		// Items start moving only on a long press, not on a plain drag.
		this.MvToggle = MoveToggle.OnLongpressed;
		this.ObjPosition = new Vector3(-13, 11, 0);
		selectID = -1;

		mDstID = 33;
		mSrcID = 33;
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void Reset()
	{
		this.GetDragging = null;
	}

	public void InterfaceInit(TeamUserStruct data)
	{
		mLabelName.text = "[FFECAC]" + ChatInput.BytesToString(data.cUserName) + "[-]";
		mLabelGrade.text = "[692A00]" + data.iGrade + "[-]";
		mLabelPowerValue.text = "[692A00]战斗力:[-][0E7300]" + data.iFightingPower + "[-]";

		ReadyInit();
	}

	public void ReadyInit()
	{
		TeamUserStruct data = Obj.Data;

		UISprite sprite = mGoStatus.transform.FindChild("Background").GetComponent<UISprite>();
		UILabel label = mGoStatus.transform.FindChild("Label").GetComponent<UILabel>();

		// The owner badge takes priority over ready status. A non-owner who is not READY shows no
		// badge.
		if (data.isRoomOnwer)
		{
			mGoStatus.SetActive(true);
			sprite.spriteName = statusSprites[0];
			label.text = "房主";
		}
		else if (Obj.Data.status != (int) ENUM_TeamDuplicate.READY)
		{
			mGoStatus.SetActive(false);
		}
		else
		{
			mGoStatus.SetActive(true);
			sprite.spriteName = statusSprites[1];
			label.text = "准备";
		}
	}

	public void SetReady(int order)
	{
		// Status is read by position order from the room info held in TeamDuplicateData.
		ENUM_TeamDuplicate status = (ENUM_TeamDuplicate) TeamDuplicateData.mTeamRoomData.mRoomInfo.iStatus[order];

		TeamUserStruct data;
		TeamUser teamUser = new TeamUser();
		// This slot's item is used if present. During a drag, the item under the dragged temp
		// object is used instead.
		if (Obj != null)
		{
			teamUser = Obj;
		}
		else if (Unit.goTemp != null)
		{
			teamUser = Unit.goTemp.GetComponentInChildren<TeamUser>();
			if (teamUser == null)
				return;
		}

		data = teamUser.Data;
		data.status = (int) status;
		// Re-running Init with the new status refreshes the item.
		teamUser.Init(data);
	}

	#region 重写父类

	protected override void OnClick()
	{
		if (Obj == null)
			return;

		// Clicking your own slot does nothing.
		if (Obj.Data.dwUserID == PlayerInfo.m_dwGameID)
			return;

		CMD_G_FriendData temp = new CMD_G_FriendData();
		temp.dwUserID = PlayerInfo.m_dwGameID;
		temp.dwF_UID = Obj.Data.dwUserID;
		temp.cF_NickName = Obj.Data.cUserName;
		temp.iF_Grade = Obj.Data.iGrade;
		temp.iF_Occupation = Obj.Data.iOccupation;

		// The popup type depends on whether the local player owns the room.
		if (TeamDuplicateData.mTeamRoomData.mIsRoomOnwer)
			PopupButtons.Show(SocialType.TeamUserOnwer, temp, gameObject);
		else
			PopupButtons.Show(SocialType.TeamUser, temp, gameObject);
	}

	public override string strObj
	{
		get { return "DynamicPrefabs/TeamDuplicate/TeamUser"; }
	}

	protected override void OnLongpress()
	{
		// An empty slot records 0 as the source user id.
		mSrcID = Obj == null ? 0 : Obj.Data.dwUserID;
		selectID = TeamDuplicateData.mTeamRoomData.GetPositionOrder(mSrcID);

		base.OnLongpress();
	}

	protected override void ReleaseItem(TeamUser myIt, Collider col)
	{
		// The drag scale is reset to zero, matching the setting made in Awake.
		gameObject.GetComponent<UIDragObject>().scale = Vector3.zero;

		GameObject otherSlot = col == null ? null : col.gameObject;
		TeamUserSlot other = otherSlot == null ? null : otherSlot.GetComponent<TeamUserSlot>();
		if (other != null && other != this && other.bActivate)
		{
			Destroy(myIt.gameObject);
			// Room state becomes POSITION before the swap request is sent.
			TeamDuplicateData.mRoomState = TeamRoomEnum.POSITION;

			int dst, src;
			// The target slot's object name is its position. A non-numeric name leaves dst at 0.
			int.TryParse(otherSlot.name, out dst);
			src = TeamDuplicateData.mTeamRoomData.GetPositionOrder(myIt.Data.dwUserID);

			// The two positions are exchanged. For example, src 0 and dst 2 give order {2,1,0}, so
			// the request lists the users from positions 2, 1, 0.
			int[] order = {0, 1, 2};

			order[dst] = src;
			order[src] = dst;

			// After a swap, these hold position indices, whereas OnLongpress stores a user id in
			// mSrcID.
			mDstID = (uint) dst;
			mSrcID = (uint) src;

			Debug.Log("交换位置：" + src + "---" + dst);

			CMD_G_TeamDuplicatePos request = new CMD_G_TeamDuplicatePos();
			request.dwUserID = PlayerInfo.m_dwGameID;
			request.dwUserPos = new uint[3];
			for (int i = 0; i < 3; ++i)
			{
				Debug.Log(TeamDuplicateData.mTeamRoomData.mRoomInfo.UserInfo[order[i]].dwUserID);
				request.dwUserPos[i] = TeamDuplicateData.mTeamRoomData.mRoomInfo.UserInfo[order[i]].dwUserID;
			}
			request.iRoomID = TeamDuplicateData.mTeamRoomData.mRoomInfo.iRoomID;

			byte[] data = Converter.Struct2Bytes<CMD_G_TeamDuplicatePos>(request);
			HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_POS);
		}
		else
		{
			base.ReleaseItem(myIt, col);
		}
	}

	public override void AddObj(TeamUserStruct data, GameObject parent = null)
	{
		base.AddObj(data, parent);

		// Labels are filled only when the item is placed in this slot itself.
		if (parent == null || parent == gameObject)
		{
			InterfaceInit(data);
		}
	}

	#endregion

	public static void SwapItem(TeamUserSlot srcSlot, TeamUserSlot dstSlot)
	{
	}
}
