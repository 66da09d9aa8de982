/*
 * Switches the dungeon between normal and hard difficulty with two buttons. Select by name writes
 * the shared DuplicateScenario.iDifficultyCur (0 or 1), swaps both button sprites and loads a
 * highlight under the chosen button. When the load completes, it toggles the selection frames and,
 * for clicks only, refreshes the enemy info. init reapplies the stored difficulty without that
 * refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeDifficulty : MonoBehaviour
{
    public WndEnemyInfo enemyInfo;
    public List<UISprite> sprite;
    public GameObject[] selectFrame;

    /// <summary>
    /// init indexes this list by difficulty, so the stored value must be 0 or 1.
    /// </summary>
    private List<string> listName = new List<string> { "Normal", "Hard" };
    GameObject mGoLight;

    int difficulty
    {
        get
        {
            return DuplicateScenario.iDifficultyCur;
        }

        set
        {
            DuplicateScenario.iDifficultyCur = value;
        }
    }
    G_FightingScene scenario
    {
        get
        {
            G_FightingScene pFightingScene = new G_FightingScene();
            // Scene ids are kept zero-based and passed plus one. The lookup result is ignored, so
            // a failed lookup yields a default struct.
            ScriptInfo.GetFightingScene(DuplicateWorldMap.entryWorldSceneID + 1, DuplicateScenario.sceneSelectID + 1, DuplicateScenario.iDifficultyCur, ref pFightingScene);
            return pFightingScene;
        }
    }

    void Start()
    {
        // The sprites' parents are the buttons, and Select(GameObject) dispatches on their names,
        // so they must be named Normal and Hard.
        GlobalMethod.RegistObjectMessage(sprite[0].transform.parent.gameObject, gameObject, "Select", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(sprite[1].transform.parent.gameObject, gameObject, "Select", UIButtonMessage.Trigger.OnClick);
    }

	void Update ()
    {
	}

    public void init()
    {
        Select(listName[difficulty], false);
    }

    void Select(GameObject go)
    {
        Debug.Log(go.name);
        Select(go.name, true);
    }

    void Select(string objectName, bool flag)
    {
        if (mGoLight != null)
        {
            Destroy(mGoLight);
        }

        bool isHard = false;
        if (objectName == "Normal")
        {
            difficulty = 0;
            ChangeSprite(sprite[0], "win_putong_2");
            ChangeSprite(sprite[1], "win_jingying_1");
        }
        else if (objectName == "Hard")
        {
            difficulty = 1;
            ChangeSprite(sprite[0], "win_putong_1");
            ChangeSprite(sprite[1], "win_jingying_2");
            isHard = true;
        }
        else
        {
            // Any other name returns here, after the old highlight has already been destroyed.
            return;
        }

        AssetBundleLoader.AddChild(sprite[isHard ? 1 : 0].transform.parent.gameObject, "DynamicPrefabs/Duplicate/Light1", null, delegate(GameObject go)
        {
            mGoLight = go;
            mGoLight.transform.localPosition = new Vector3(0, 0, -3);
            selectFrame[0].SetActive(isHard ? false : true);
            selectFrame[1].SetActive(isHard ? true : false);
			
			if (!flag)
				return;

            enemyInfo.InfoInit();
        });
    }

    void ChangeSprite(UISprite sprite, string name)
    {
        sprite.spriteName = name;
        sprite.MakePixelPerfect();
    }
}
