/*
 * Keeps dungeon progress in static state. For each world it holds a jagged array indexed by scene
 * and difficulty whose entries carry an isOpen flag, plus a reward id per world and trusteeship
 * settings. The component's Start resets that state and reads the trusteeship delay, and its
 * Update drives mTrusteeship every frame. SetSceneInfo stores a scene and marks it open;
 * IsSceneOpen and IsWorldSceneOpen read the flags, with IsLawful guarding the indices.
 */
using System.Collections.Generic;
using UnityEngine;


public class SceneDataClass
{
    public SceneInfoEx[][] scene;
}

public class DuplicateData : MonoBehaviour
{
    public static bool mIsFirstEntry = true;

    public static bool mTownOpen = true;

    public static DuplicateTrusteeship mTrusteeship = new DuplicateTrusteeship();
    public static bool mIsWatchStrategy = false;
    public static Dictionary<int, SceneDataClass> mSceneData = new Dictionary<int, SceneDataClass>();
    public static int[] mRewardInfo = new int[7];
    public static int mBuyFightingNum = 0;
    public static int mTrusteeDelayTime = 0; 

    // Use this for initialization
    void Start()
    {
        SceneDataInit();
        G_ValueRange valueRange = new G_ValueRange();
        ScriptInfo.GetValueRange(1100, ref valueRange);
        // The lookup result is ignored and fMinVal is truncated, so a failed lookup leaves the
        // delay at 0.
        mTrusteeDelayTime = (int)valueRange.fMinVal;
    }

    // Update is called once per frame
    void Update()
    {
        if (mTrusteeship != null)
        {
            mTrusteeship.Playing();
        }			
    }

    public static void SceneDataInit()
    {
        mBuyFightingNum = 0;
        // There is one entry per world from 0 to WorldSceneNum inclusive; -1 marks no reward.
        mRewardInfo = new int[(int)EWorldSceneID.WorldSceneNum + 1];
        for (int i = 0; i < (int)EWorldSceneID.WorldSceneNum + 1; i++)
        {
            mRewardInfo[i] = -1;
        }

        // Clearing first keeps the Add below from throwing when init runs again.
        mSceneData.Clear();
        for (int i = 0; i < (int)EWorldSceneID.WorldSceneNum + 1; i++)
        {
            SceneDataClass sceneData = new SceneDataClass();
            sceneData.scene = SceneInfoInit();
            mSceneData.Add(i, sceneData);
        }
    }

    //是否开场
    public static bool IsSceneOpen(int worldID, int sceneID, int difficulty = 0)
    {
        if (IsLawful(worldID, sceneID, difficulty) && mSceneData[worldID].scene[sceneID][difficulty].isOpen)
        {
            return true;
        }
        return false;
    }

    //获得场景总数
    public static int SceneCount(int worldID)
    {
        G_WorldScene pScene = new G_WorldScene();
        ScriptInfo.GetWorldScene(worldID + 1, ref pScene);
        // World ids are stored zero-based and looked up plus one; a failed lookup returns the
        // default count.
        return pScene.iSceneNum;
    }

    //设置奖励信息
    public static void SetRewardInfo(int worldID, int rewardID)
    {
        // Only the upper bound is checked; a negative worldID throws on the array write.
        if (worldID >= mRewardInfo.Length)
        {
            Debug.LogError("副本奖励世界id越界, 世界id = " + worldID);
            return;
        }

        mRewardInfo[worldID] = rewardID;
        Debug.Log("奖励信息：世界id=" + worldID + ",奖励ID=" + rewardID);
    }

    //设置场景信息
    public static void SetSceneInfo(SceneInfo scene)
    {
        if (IsLawful(scene.iWorldSceneID, scene.iSceneID, scene.iDifficulty))
        {
            mSceneData[scene.iWorldSceneID].scene[scene.iSceneID][scene.iDifficulty].sceneInfo = scene;
            // Entries are written in place through the indices, so IsSceneOpen sees the change.
            mSceneData[scene.iWorldSceneID].scene[scene.iSceneID][scene.iDifficulty].isOpen = true;
            return;
        }
        Debug.LogError("查找不到对应的场景信息");
    }

    public static bool IsWorldSceneOpen(int worldID)
    {
        // A world counts as open once its first scene at the first difficulty is open.
        if (mSceneData.ContainsKey(worldID) && mSceneData[worldID].scene[0][0].isOpen)
        {
            return true;
        }
        return false;
    }

    //查询场景请求合法性
    public static bool IsLawful(int worldID, int sceneID, int difficulty)
    {
        // Indices are checked only from above, so callers must pass non-negative values.
        if (mSceneData.ContainsKey(worldID) && sceneID < (int)ESceneID.SceneNum && difficulty < (int)EODifficulty.ODifficultyNum)
        {
            return true;
        }
        Debug.LogError("指定场景不合法: worldID=" + worldID + ", sceneID" + sceneID + ", difficulty" + difficulty);
        return false;
    }

    //场景信息初始化
    public static SceneInfoEx[][] SceneInfoInit()
    {
        SceneInfoEx[][] scene = new SceneInfoEx[(int)ESceneID.SceneNum][];
        for (int i = 0; i < (int)ESceneID.SceneNum; i++)
        {
            scene[i] = new SceneInfoEx[(int)EDifficulty.DifficultyNum];
            for (int j = 0; j < (int)EDifficulty.DifficultyNum; j++)
            {
                // All scenes start closed until SetSceneInfo opens them.
                scene[i][j].isOpen = false;
            }
        }
        return scene;
    }
}
