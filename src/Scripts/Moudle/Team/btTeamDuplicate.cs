/*
 * On the second frame after start, opens the team room or team duplicate window that
 * TeamDuplicateMessage.mReopen asks for and handles a pending invite state; a click opens the team
 * duplicate window.
 */
using UnityEngine;

public class btTeamDuplicate : MonoBehaviour
{
    /// <summary>
    /// Frame counter, so that the work in Update runs once only.
    /// </summary>
    private int flag;

	// Use this for initialization
	void Start () 
    {
        TeamDuplicateMessage.mIsBattle = false;
        flag = 0;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // The counter goes 1, 2, 3 and then stops, so the code below runs only on the second
        // Update call.
        if (flag > 2)
            return;
        flag++;
        if (flag != 2)
            return;
        if (TeamDuplicateMessage.mReopen == 1)
        {
            MasterWnd.Create("TeamDuplicate/WndTeamRoom", null, null);
            TeamDuplicateMessage.mReopen = 0;
        }
        else if (TeamDuplicateMessage.mReopen == 2)
        {
            MasterWnd.Create("TeamDuplicate/WndTeamDuplicate", null, null);
            TeamDuplicateMessage.mReopen = 0;
        }

        // Invite state 1 shows the invite prompt; state 3 sends a join request for the inviting
        // player's room and resets the state to 0.
        if (TeamDuplicateMessage.mInviteState == 1)
            TeamDuplicateMessage.MessageBoxInvite();
        else if (TeamDuplicateMessage.mInviteState == 3)
        {
            TeamRoomList.SendAddRoomMessage(TeamDuplicateMessage.mInvitePlayer.iRoomID);
            TeamDuplicateMessage.mInviteState = 0;
        }
    }

    void OnClick()
    {
        MasterWnd.Create("TeamDuplicate/WndTeamDuplicate", null, null);
       
    }
}
