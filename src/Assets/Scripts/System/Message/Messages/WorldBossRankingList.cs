/*
 * Shows one row of the world boss ranking. Init colours the rank, name, damage and damage-percent
 * labels by rank, then loads a reward icon for that rank. The static Create reuses a child of the
 * parent named after the rank, or instantiates the row prefab, then calls Init and the optional
 * callback.
 */
using UnityEngine;

public class WorldBossRankingList : MonoBehaviour
{

    public UILabel labelRanking;
    public ArtDigits artRanking;

    public UILabel labelName;
    public UILabel labelHurtValue;
    public UILabel labelHurtPercent;

    public GameObject goReward;
    GameObject rewardItem;

    int activityID
    {
        get
        {
            return (PlayerData.GlobalData[CityGlobalData.E_WorldBoss] as WorldBossData).iActivityID;
        }
    }
    void Start()
    {

    }

    void Update()
    {

    }



    public void Init(CMD_G_WorldBossUserInfo userInfo, bool bReward = true)
    {
        // Ranks 1 to 3 take the first three colour codes and every other rank takes the fourth:
        // rank 2 gives "[D501AB]" and rank 7 gives "[FFFFAB]".
        string[] colors = new string[] { "DD5402", "D501AB", "0068E9", "FFFFAB" };

        string pre = string.Empty;
        if (userInfo.iRanking <= 3)
        {
            pre = "[" + colors[userInfo.iRanking - 1] + "]";
        }
        else
        {
            pre = "[" + colors[3] + "]";
        }
        artRanking.SetValue(userInfo.iRanking, ArtDigits.EAlign.Middle);
        labelName.text = pre + ChatInput.BytesToString(userInfo.cNickName);
        labelHurtValue.text = pre + BossRankingInfo.HurtTxt(userInfo.iHurtValue);
        // The fraction is scaled to a percentage with two decimals: 0.1234 becomes "12.34%".
        labelHurtPercent.text = pre + (userInfo.fHurtPercent * 100f).ToString("0.00") + "%";
        // The reward part runs in the prefab-load callback; a rank whose reward lookup returns 0
        // or less gets no icon.
        AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/ItemSlot", delegate (GameObject go)
        {
            var reward = new G_BossReward();

            if (WorldBossStruct.GetBossReward(1, userInfo.iRanking, ref reward) <= 0)
            {
                return;
            }

            if (bReward)
            {
                // The icon is skipped when this row already has a child named after the rank;
                // otherwise any earlier icon is destroyed first, so re-initialising leaves only
                // one.
                if (transform.FindChild(userInfo.iRanking.ToString()) != null)
                {
                    return;
                }
                if (rewardItem != null)
                {
                    Destroy(rewardItem);
                }
                WndItemSlot.Create(goReward, 0, reward.iPropID, -1, delegate (MSlot goIcon)
                {
                    rewardItem = goIcon.gameObject;

                    var panel = GameObject.Find("Panel - Tips");

                    // The slot's panel falls back to Unit.goTemp when no "Panel - Tips" object
                    // exists.
                    goIcon.GetComponent<WndItemSlot>().goPanel = panel == null ? Unit.goTemp : panel;
                });
            }


        });
    }

    public static void Create(GameObject parent, CMD_G_WorldBossUserInfo userInfo, AssetBundleLoader.DelegateAdded func = null, bool bReward = true)
    {
        // Looking up the child by rank name lets a refresh reuse an existing row instead of adding
        // another.
        var added = parent.transform.FindChild(userInfo.iRanking.ToString());

        if (added != null)
        {
            (added.GetComponent<WorldBossRankingList>() as WorldBossRankingList).Init(userInfo, bReward);
            if (func != null)
            {
                func(added.gameObject);
            }
        }
        else
        {
            AssetBundleLoader.AddChild(parent, "DynamicPrefabs/WorldBoss/WorldBossRankingList", null, delegate (GameObject go)
            {
                (go.GetComponent<WorldBossRankingList>() as WorldBossRankingList).Init(userInfo, bReward);
                if (func != null)
                {
                    func(go);
                }
            });
        }
    }

    public static void LoadPrefab(AssetBundleLoader.DelegateAdded func)
    {
        AssetBundleLoader.LoadPrefab("DynamicPrefabs/WorldBoss/WorldBossRankingList", func);
    }
}
