/*
 * Shows the world boss damage ranking. init takes a user-info array where entry 0 is the player's
 * own record and entries 1 onward are the ranked list. MyRanking fills the player's rank, damage
 * and share labels. RankingList runs only after the row prefab has loaded, and reuses row objects
 * cached by position, creating missing ones and hiding surplus ones.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class BossRankingInfo : MonoBehaviour
{
    private const int RANKING_NUM_MAX = 10;
    private const int HURT_VALUE_LIMIT = 100000000;
    public UILabel labelTips;
    public ArtDigits artRanking;
    public UILabel labelMyRanking;
    public UILabel labelMyHurtValue;
    public UILabel labelMyHurtPercent;
    public GameObject goUserList;
    public UIDraggablePanel draggablePanel;
    private bool bFlag = true;
    /// <summary>
    /// Maps the 1-based display position to its row object, so later calls reuse rows instead of
    /// creating new ones.
    /// </summary>
    private Dictionary<int, GameObject> goRankingMap = new Dictionary<int, GameObject>();
    
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
    
    public void init(CMD_G_WorldBossUserInfo[] data, bool bReward = true)
    {
        // Stored so MyRanking can apply the off-list rule, which applies only in reward mode.
        bFlag = bReward;
        WorldBossRankingList.LoadPrefab(delegate(GameObject go)   
        {
            RankingList(data, bReward);
        });
        // A null array falls back to an empty record, which has rank 0 and shows as not
        // participating.
        MyRanking((data == null ? new CMD_G_WorldBossUserInfo() : data[0]));
    }

    private void MyRanking(CMD_G_WorldBossUserInfo myRanking)
    {
        string strMyRanking = string.Empty;
        labelMyRanking.text = string.Empty;
        labelMyHurtValue.text = string.Empty;
        labelMyHurtPercent.text = string.Empty;
        artRanking.gameObject.SetActive(false);

        // Rank 0 means not participating. A rank above 100 counts as off the list only when bFlag
        // is set; any other rank shows the rank digits, the damage and the share.
        if (myRanking.iRanking == 0)
        {
            strMyRanking = "       未参战";
        }
        else if(myRanking.iRanking > 100 && bFlag)
        {
            strMyRanking = "       未上榜";
        }
        else
        {
            artRanking.gameObject.SetActive(true);
            artRanking.SetValue(myRanking.iRanking, ArtDigits.EAlign.Middle);
            labelMyHurtValue.text = HurtTxt(myRanking.iHurtValue);
            // Share is a fraction, so 0.1234 becomes "12.34%".
            labelMyHurtPercent.text = (myRanking.fHurtPercent * 100).ToString("0.00") + "%";
        }
            
        labelTips.text = "我的排名：[FFDF98]" + strMyRanking + "[-]";
    }

    private void RankingList(CMD_G_WorldBossUserInfo[] data, bool bReward = true)
    {
        int ranking = 0;
        if (data != null)
        {
            // Starts at 1 to skip the player's own record and reads at most RANKING_NUM_MAX
            // entries, bounded by the array length.
            for (int i = 1; i < Math.Min(RANKING_NUM_MAX + 1, data.Length); i++)
            {
                CMD_G_WorldBossUserInfo userInfo = data[i];
                // A zero user ID marks the end of the valid entries.
                if (userInfo.dwUserID == 0)
                    break;
                ranking++;
                
                // A per-iteration copy, so each asynchronous creation callback sees its own
                // position. For example, position 3 is placed at y = -90.
                int index = ranking;
                if (!goRankingMap.ContainsKey(index))
                {
                    WorldBossRankingList.Create(goUserList, userInfo, delegate(GameObject go)
                    {
                        go.name = userInfo.iRanking.ToString();
                        go.transform.localPosition = new Vector3(0, -45 * (index - 1), 0);
                        goRankingMap.Add(index, go);
                    }, bReward);
                }
                else
                {
                    goRankingMap[index].SetActive(true);
                    goRankingMap[index].name = userInfo.iRanking.ToString();
                    goRankingMap[index].GetComponent<WorldBossRankingList>().Init(userInfo, bReward);
                }
            }
        }

        // Hides every cached row past the last filled position, so stale entries from a longer
        // earlier list disappear.
        for (int j = Math.Max(1, ranking+1); j <= goRankingMap.Count; j++)
        {
            if (goRankingMap.ContainsKey(j))
                goRankingMap[j].SetActive(false);
        }
        if(bReward)
            goUserList.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    public static string HurtTxt(int hurtValue)
    {
        // At 100,000,000 or more the value is integer-divided by 10,000 and given the ten-thousand
        // unit suffix, so 123,456,789 becomes 12345 plus the suffix.
        if (hurtValue >= HURT_VALUE_LIMIT)
        {
            return (hurtValue / 10000) + "万";
        }
        else
        {
            return hurtValue.ToString();
        }
    }
}
