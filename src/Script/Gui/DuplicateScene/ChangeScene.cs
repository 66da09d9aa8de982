/*
 * Cycles the dungeon world map with left and right buttons, wrapping at both ends. worldMapID
 * reads and writes DuplicateWorldMap.entryIDTemp. A move happens only when CheckOpen accepts the
 * target, and then DuplicateScenario.SendMessageEntryScene is sent. CheckOpen shows a toast giving
 * the reason a map is closed.
 */
using UnityEngine;
using System.Linq.Expressions;

public class ChangeScene : MonoBehaviour
{
    public GameObject leftButton;
    public GameObject rightButton;

    int worldMapID
    {
        get
        {
            return DuplicateWorldMap.entryIDTemp;
        }

        set
        {
            DuplicateWorldMap.entryIDTemp = value;
        }
    }

    byte[] isOpen
    {
        get
        {
            // Only Length is read, which sets the map range to 0 through 5; a new array is built
            // on each access.
            return new byte[6];
        }
    }

    void Start()
    {
        GlobalMethod.RegistObjectMessage(leftButton, gameObject, "LeftButton", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(rightButton, gameObject, "RightButton", UIButtonMessage.Trigger.OnClick);
        if (DuplicateWorldMap.entryWorldSceneID == 0)
        {
            leftButton.SetActive(false);
        }
    }

    void Update()
    {
        // Visibility follows entryWorldSceneID every frame, not the entryIDTemp used for
        // navigation.
        leftButton.SetActive(DuplicateWorldMap.entryWorldSceneID == 0 ? false : true);
        rightButton.SetActive(DuplicateWorldMap.entryWorldSceneID == 6 ? false : true);
    }

    void LeftButton(GameObject go)
    {
        // E.g. from map 3 it checks map 2 and moves there; from map 0 it wraps to map 5 if that
        // map is open.
        if (worldMapID > 0 && CheckOpen(worldMapID - 1))
        {
            worldMapID--;
            DuplicateScenario.SendMessageEntryScene(worldMapID);
        }
        else if(worldMapID == 0  && CheckOpen(isOpen.Length - 1))
        {
            worldMapID = isOpen.Length - 1;
            DuplicateScenario.SendMessageEntryScene(worldMapID);
        }
    }

    void RightButton(GameObject go)
    {
        // From map 5 it wraps to 0; a closed target leaves worldMapID unchanged.
        if (worldMapID < isOpen.Length - 1 && CheckOpen(worldMapID + 1))
        {
            worldMapID ++;
            DuplicateScenario.SendMessageEntryScene(worldMapID);
        }
        else if(worldMapID == isOpen.Length - 1 && CheckOpen(0))
        {
            worldMapID = 0;
            DuplicateScenario.SendMessageEntryScene(worldMapID);
        }
    }

    /// <summary>
    /// The checks run in order: the world scene exists (ids are one-based, hence +1), the master's
    /// grade reaches iEnterGroup, and DuplicateData marks the world open. The first failure shows
    /// its toast and returns false.
    /// </summary>
    bool CheckOpen(int worldID)
    {
        CMD_G_MasterData pMasterData = TownMain.GetMasterInfo();
        G_WorldScene pWorldScene = new G_WorldScene();
        if (ScriptInfo.GetWorldScene(worldID + 1, ref pWorldScene) <= 0)
        {
            Toast.Show("副本尚未开启，更多副本内容敬请期待", null ,"DynamicPrefabs/UIToast/Toast");
            return false;
        }

        if ((pMasterData.iGrade < pWorldScene.iEnterGroup))
        {
            Toast.Show(pWorldScene.iEnterGroup + "级开启副本" + ChatInput.BytesToString(pWorldScene.cSceneName), null, "DynamicPrefabs/UIToast/Toast");
            return false;
        }

        if (DuplicateData.IsWorldSceneOpen(worldID) == false)
        {
            Toast.Show("请先通关当前场景副本", null, "DynamicPrefabs/UIToast/Toast");
            return false;
        }
        return true;
    }
}
