/*
 * Shows the current room's header, with its room number, scene name and drop list. Only the room
 * owner can use it to open the map panel and change scenes.
 */
using UnityEngine;
public class TeamRoomInfo : TeamScene
{
    public UILabel mLabelRoomID;
    public UISprite mSpriteFrame;
    public GameObject mButtonScene;
    public DropType mDropList = null;
    public UILabel mLabelTips;
    void Start()
    {

    }

    void Update()
    {
    }
    /// <summary>
    /// Runs after base.Init has filled mLabelName, mSceneID and mTeamDuplicate, then prepends the
    /// room number to that name. Only the owner gets the tips label, the click handler and the
    /// taller frame (y scale 80 instead of 50).
    /// </summary>
    public override void Init(int sceneID, int difficulty)
    {
        base.Init(sceneID, difficulty);
        mLabelName.text = "NO." + TeamDuplicateData.mTeamRoomData.mRoomInfo.iRoomID + "  " + mLabelName.text;
        G_SceneReward sceneReward = new G_SceneReward();
        ScriptInfo.GetSceneReward(mSceneID, mTeamDuplicate.iRewardID, ref sceneReward);
        mDropList.DropTypeInit(sceneReward.iGoodsID);
        mLabelTips.gameObject.SetActive(TeamDuplicateData.mTeamRoomData.mIsRoomOnwer);
        if (TeamDuplicateData.mTeamRoomData.mIsRoomOnwer)
        {
            GlobalMethod.RegistObjectMessage(mButtonScene, gameObject, "ButtonScene", UIButtonMessage.Trigger.OnClick);
            mSpriteFrame.transform.localScale = new Vector3(mSpriteFrame.transform.localScale.x, 80, 0);
        }
        else
        {
            mSpriteFrame.transform.localScale = new Vector3(mSpriteFrame.transform.localScale.x, 50, 0);
        }

    }
    /// <summary>
    /// Sets the room state to SCENE_CHANGE before opening the map, so the next room info update
    /// takes RoomInfo's default branch.
    /// </summary>
    void ButtonScene()
    {
        TeamDuplicateData.mRoomState = TeamRoomEnum.SCENE_CHANGE;
        WndBase.Create("TeamDuplicate/PanelTeamMap", transform.parent.gameObject, (go) =>
        {
            go.transform.localPosition = new Vector3(0.0f, 0.0f, -33);
        });
    }
}
