/*
 * Stops music on wake; a click picks the world scene to enter, marks the duplicate for reopening
 * and creates the scenario.
 */
using UnityEngine;

public class BtEntryDuplicate : MonoBehaviour 
{
    private int flag;

    void Awake()
    {
        AudioMain.StopMusicAudio();

    }

	// Use this for initialization
	void Start () 
    {
        flag = 0;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (flag > 2)
            return;
        flag++;
        if (flag != 2)
            return;
        if (DuplicateMessage.m_ReOpen)
        {
        }
	}

    void OnClick()
    {
        // An active trusteeship overrides the chosen world with its own world, and the trusteeship
        // window opens once the scenario is created.
        if (DuplicateData.mTrusteeship.mState != TrusteeshipState.NULL)
            DuplicateWorldMap.entryIDTemp = DuplicateData.mTrusteeship.mWorldID;
        DuplicateWorldMap.entryWorldSceneID = DuplicateWorldMap.entryIDTemp;
        DuplicateMessage.m_ReOpen = true;
        DuplicateScenario.Create(delegate(System.Object go)
        {
            if (DuplicateData.mTrusteeship.mState != TrusteeshipState.NULL)
                MasterWnd.Create("Duplicate/WndTrusteeship", null, null);
        });
    }
}
