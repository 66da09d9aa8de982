/*
 * Scene picker for team duplicates. It shows the remaining reward count, clamped at 0, over
 * fMinVal. After one frame it creates a TeamSceneList entry for each scene in
 * TeamDuplicateData.mScenesInfo, laid out from left to right. Guide arrows are paused on wake and
 * resumed once the entries have been requested.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WndTeamMap : WndBase 
{
    public UILabel mLabelNum;
    public GameObject mGoSceneList;

    void Awake()
    {
        GuideArrow.Pause();
    }

	void Start ()
    {
        G_ValueRange dIntInfo = new G_ValueRange();
        ScriptInfo.GetValueRange(1300, ref dIntInfo);
        CMD_G_MasterData masterData = TownMain.GetMasterInfo();
        int rewardRest = (int)dIntInfo.fMinVal - masterData.iTeamDuplicateFightingTimes;
        mLabelNum.text = "今日剩余奖励次数：" + (rewardRest>0?rewardRest:0).ToString() + "/" + dIntInfo.fMinVal;
        StartCoroutine(IterfaceInit());
	}

	void Update () 
    {
	
	}

    IEnumerator IterfaceInit()
    {
        yield return 1;
        int currentX = 0;

        foreach (KeyValuePair<int, TeamDuplicateSceneData> mapInfo in TeamDuplicateData.mScenesInfo)
        {
            // When a team room window is open and this is its scene, the room's difficulty is
            // passed to the entry; otherwise 0 is passed.
            int difficultyLev = 0;
            if (MasterWnd.GetInstance<WndTeamRoom>() != null)
            {
                if (TeamDuplicateData.mTeamRoomData.mRoomInfo.iSceneID == mapInfo.Value.mSceneInfo.iSceneID)
                {
                    difficultyLev = TeamDuplicateData.mTeamRoomData.mRoomInfo.iDifficulty;
                }
            }
            TeamSceneList.Create(mGoSceneList, mapInfo.Value.mSceneInfo.iSceneID,
                        difficultyLev, mapInfo.Value.mSceneInfo.iDifficulty, delegate(GameObject go)
                {
                    go.name = mapInfo.Value.mSceneInfo.iSceneID.ToString();
                    // Entries sit 233 units apart from x = -235 in callback order; currentX counts
                    // the entries placed so far.
                    go.transform.localPosition = new Vector3(-235+233*currentX, -25, 0);
                    currentX++;
                });
        }
        // Dragging is enabled only when currentX is above 3.
        mGoSceneList.GetComponent<UIDraggablePanel>().enabled = currentX > 3? true : false;
        GuideArrow.Continue();
    }
}
