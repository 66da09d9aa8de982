/*
 * Drives the daily activity window: an activity bar and count, a row of reward tiers with claim
 * buttons and reward icons, and a list of daily quest rows. InitDisplay waits one frame, fills the
 * bar, builds the tier icons once, then loads the quest row prefab and builds the list in the load
 * callback. Claim clicks go to OnButtonGetReward, which checks the player's CMD_G_ActiveData
 * before sending a request. UpdateDisplay picks what to refresh from the payload type. Quest rows
 * live in dictQuestEntry and are reused across rebuilds, and pooled reward icons are kept in
 * liEntryies until OnDestroy returns them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MasterActive : MasterWnd
{
	/// <summary>
	/// Quest rows keyed by quest ID, so each ID gets one row that later rebuilds only re-initialise
	/// and reposition.
	/// </summary>
	private Dictionary<int, QuestEntry> dictQuestEntry = new Dictionary<int, QuestEntry>();
	public UIPanel pnClip;
	
	public UISlider sliderPower;
	public UILabel lbActive;
	/// <summary>
	/// goLevels, btnGets and goMarks are parallel arrays indexed by tier minus one; InitRewards
	/// loops over goLevels.Length and indexes the other two with the same index.
	/// </summary>
	public GameObject[] goLevels;
	public UIImageButton[] btnGets;
	public GameObject[] goMarks;
	/// <summary>
	/// Every pooled reward icon created in InitRewards, kept so OnDestroy can hand each back to the
	/// pool.
	/// </summary>
	private List<IconEntry> liEntryies = new List<IconEntry>();
	
	void Start()
	{
		CheckDailyFunc();
		// Each claim button sends its click to OnButtonGetReward, which finds the tier by
		// comparing the clicked object with each button.
		foreach (UIImageButton btn in btnGets)
		{
			GlobalMethod.RegistObjectMessage(btn.gameObject, gameObject, "OnButtonGetReward", UIButtonMessage.Trigger.OnClick);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public override void OnButtonExit(GameObject go)
	{
		// A non-null go dequeues the popup before the base close; a null go only runs the base
		// close.
		if (go)
			PopupWnd.Dequeue();
			
		base.OnButtonExit(go);
	}
	
	void OnButtonGetReward(GameObject go)
	{
		CMD_G_ActiveData activeData = PlayerData.MyData.GetData<CMD_G_ActiveData>((int)MasterData.ClassType.CLASS_ACTIVE);
		// Button index i stands for tier i+1, e.g. the third button (i = 2) needs iLevel of at
		// least 3 and requests tier 3; an already claimed flag is checked before the level.
		for(int i = 0; i < btnGets.Length; i ++)
		{
			if(go == btnGets[i].gameObject)
			{
				if (activeData.bReward[i] == 1)
				{
					Toast.Show("本次奖励已领取", null, "DynamicPrefabs/UIToast/Toast");
				}
				else if (activeData.iLevel < i+1)
				{
					Toast.Show("活跃度等级不足", null, "DynamicPrefabs/UIToast/Toast");
				}
				else
				{
					MasterMessage.Send("SendRequestDailyReward", i+1);
				}
				// Stops after the matching button, so at most one toast or request is produced per
				// click.
				break;
			}
		}
	}
	
	override protected IEnumerator InitDisplay()
    {
        yield return 1;
        InitActive();
        InitRewards(true);
        PrepareList();
    }
	
	void InitActive()
	{
		CMD_G_ActiveData activeData = PlayerData.MyData.GetData<CMD_G_ActiveData>((int)MasterData.ClassType.CLASS_ACTIVE);
		// The bar value is iActive divided by 100, e.g. 40 active points give 0.4.
		sliderPower.sliderValue = (float)activeData.iActive / 100;
		lbActive.text = activeData.iActive + "/" + ConstantData.INT_ACTIVITY_FULL;
	}
	
	/// <summary>
	/// iLevel is 1-based. A reached tier whose reward is unclaimed shows an enabled green button
	/// and a white row; a claimed tier hides its button.
	/// </summary>
	void InitLevel(int iLevel)
	{
		CMD_G_ActiveData activeData = PlayerData.MyData.GetData<CMD_G_ActiveData>((int)MasterData.ClassType.CLASS_ACTIVE);
		int iIndex = iLevel - 1;
		if (activeData.bReward[iIndex] == 0)
		{
			btnGets[iIndex].gameObject.SetActive(true);
			btnGets[iIndex].target.spriteName = "bt_lv";
			btnGets[iIndex].GetComponent<BoxCollider>().enabled = true;
			GlobalMethod.SetGameObjectColor(goLevels[iIndex], Color.white);
		}
		else
		{
			btnGets[iIndex].gameObject.SetActive(false);
		}
		// The mark is shown exactly when the button is hidden, i.e. for claimed tiers.
		goMarks[iIndex].SetActive(btnGets[iIndex].gameObject.activeSelf ? false : true);
	}
	
	/// <summary>
	/// bFirst is true only from InitDisplay, so icons are created once; calls from
	/// UpdateDisplay(null) only refresh the button states.
	/// </summary>
	void InitRewards(bool bFirst = false)
	{
		GameObject bundle = AssetBundleLoader.GetPrefab("DynamicPrefabs/UIUnit/IconEntry");
		// One reward struct is reused for every tier and refilled by the lookup through ref.
		G_DailyQuestReward reward = new G_DailyQuestReward();
		CMD_G_ActiveData activeData = PlayerData.MyData.GetData<CMD_G_ActiveData>((int)MasterData.ClassType.CLASS_ACTIVE);
		for (int i = 0; i < goLevels.Length; i++)
		{
			if(bFirst)
			{
				// A tier with no reward data ends the whole loop, so that tier and every later one
				// also get no button state on the first pass.
				if (ScriptInfo.GetDailyQuestRewardData(i+1, ref reward))
				{
					// nTmp counts icons already placed in this tier; each new icon goes 68 units
					// further right, e.g. food, gold and one item land at 0, 68 and 136.
					int nTmp = 0;
					if (reward.iFood > 0)
					{
						IconEntry entry = IconEntry.CreatePooled(goLevels[i], bundle, new G_Resource { iID = (int)MasterData.ResourceType.RT_FOOD, iCount = reward.iFood });
						entry.cachedTransform.localPosition += new Vector3(68f*nTmp++, 0, 0);
						liEntryies.Add(entry);
					}
					if (reward.iGold > 0)
					{
						IconEntry entry = IconEntry.CreatePooled(goLevels[i], bundle, new G_Resource { iID = (int)MasterData.ResourceType.RT_GOLD, iCount = reward.iGold });
						entry.cachedTransform.localPosition += new Vector3(68f*nTmp++, 0, 0);
						liEntryies.Add(entry);
					}
					if (reward.iStamina > 0)
					{
						IconEntry entry = IconEntry.CreatePooled(goLevels[i], bundle, new G_Resource { iID = (int)MasterData.ResourceType.RT_STAMINA, iCount = reward.iStamina });
						entry.cachedTransform.localPosition += new Vector3(68f*nTmp++, 0, 0);
						liEntryies.Add(entry);
					}
					if (reward.iTalent > 0)
					{
						IconEntry entry = IconEntry.CreatePooled(goLevels[i], bundle, new G_Resource { iID = (int)MasterData.ResourceType.RT_TALENT, iCount = reward.iTalent });
						entry.cachedTransform.localPosition += new Vector3(68f*nTmp++, 0, 0);
						liEntryies.Add(entry);
					}
					if (reward.iPrestige > 0)
					{
						IconEntry entry = IconEntry.CreatePooled(goLevels[i], bundle, new G_Resource { iID = (int)MasterData.ResourceType.RT_GLORY, iCount = reward.iPrestige });
						entry.cachedTransform.localPosition += new Vector3(68f*nTmp++, 0, 0);
						liEntryies.Add(entry);
					}
					if (reward.iItem1Type != 0)
					{
						IconEntry entry = IconEntry.CreatePooled(goLevels[i], bundle, new CMD_G_ItemData {iID = reward.iItem1Type, iCount = reward.iItem1Value});
						entry.cachedTransform.localPosition += new Vector3(68f*nTmp++, 0, 0);
						liEntryies.Add(entry);
					}
					if (reward.iItem2Type != 0)
					{
						IconEntry entry = IconEntry.CreatePooled(goLevels[i], bundle, new CMD_G_ItemData {iID = reward.iItem2Type, iCount = reward.iItem2Num});
						entry.cachedTransform.localPosition += new Vector3(68f*nTmp++, 0, 0);
						liEntryies.Add(entry);
					}
					if (reward.iItem3Type != 0)
					{
						IconEntry entry = IconEntry.CreatePooled(goLevels[i], bundle, new CMD_G_ItemData {iID = reward.iItem3Type, iCount = reward.iItem3Num});
						entry.cachedTransform.localPosition += new Vector3(68f*nTmp++, 0, 0);
						liEntryies.Add(entry);
					}
					if (reward.iItem4Type != 0)
					{
						IconEntry entry = IconEntry.CreatePooled(goLevels[i], bundle, new CMD_G_ItemData {iID = reward.iItem4Type, iCount = reward.iItem4Num});
						entry.cachedTransform.localPosition += new Vector3(68f*nTmp++, 0, 0);
						liEntryies.Add(entry);
					}
				}
				else
				{
					break;
				}
			}
			// Tiers below the current level go to InitLevel; the rest get a grey disabled button
			// and grey row with no mark, e.g. iLevel 2 greys every tier from the third on.
			if (i < activeData.iLevel)
			{
				InitLevel(i + 1);
			}
			else{
				btnGets[i].gameObject.SetActive(true);
				btnGets[i].target.spriteName = "bt_hui";
				btnGets[i].GetComponent<BoxCollider>().enabled = false;
				GlobalMethod.SetGameObjectColor(goLevels[i], Color.grey);
				goMarks[i].SetActive(false);
			}
		}

	}
	
	void PrepareList()
	{
		// The quest list is built in the load callback, after the prefab that AddChild uses has
		// been loaded.
		AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/QuestEntry",delegate(GameObject go) {
            InitQuestList();
        });
    }
	
	void InitQuestList()
	{
		PlayerData data = PlayerData.MyData;
		// Buffer for up to 20 quest IDs; GetDailyQuestList fills it and returns how many are
		// valid.
		int[] questList = new int[20];
		int dqNum = ScriptInfo.GetDailyQuestList(ref questList);
		for (int i = 0; i < dqNum; i ++)
		{
			CMD_G_DailyQuestData dailyQuest = data.GetData<CMD_G_DailyQuestData>((int)MasterData.ClassType.CLASS_DAILY_QUEST, questList[i]);
			// A stored record with quest ID 0 takes the ID from the list, so the dictionary key
			// and row name match the list.
			if(dailyQuest.iQuestID == 0)
				dailyQuest.iQuestID = questList[i];
			
			// ID 99 gets no row, but its index i is still used, so later rows keep their list
			// positions and leave an 85-unit gap.
			if(dailyQuest.iQuestID == 99)
				continue;
			
			if(!dictQuestEntry.ContainsKey(dailyQuest.iQuestID))
			{
				GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/QuestEntry",
				                                    pnClip.gameObject);
				QuestEntry entry = go.GetComponent<QuestEntry>();
				entry.name = dailyQuest.iQuestID.ToString();
				dictQuestEntry.Add(dailyQuest.iQuestID, entry);
			}
			
			dictQuestEntry[dailyQuest.iQuestID].Init(dailyQuest);
			// Rows stack 85 units apart by list position, e.g. i = 3 sits at y = -255.
			dictQuestEntry[dailyQuest.iQuestID].transform.localPosition = new Vector3(0, -i*85, 0);
		}
	}
	
	/// <summary>
	/// Each type test is independent; an int payload is a 1-based tier level passed to InitLevel.
	/// </summary>
	public override void UpdateDisplay(object obj)
	{
		if (obj is CMD_G_ActiveData)
		{
			InitActive();
		}
		
		if (obj is int)
		{
			InitLevel((int)obj);
		}
		
		if (obj is CMD_G_DailyQuestData)
		{
			CMD_G_DailyQuestData questData = (CMD_G_DailyQuestData)obj;
			// The row for this quest ID must already exist in dictQuestEntry, or the indexer
			// throws.
			dictQuestEntry[questData.iQuestID].Init(questData);
		}
		
		if (obj == null)
		{
			// A null payload refreshes tier buttons without making new icons, then reloads the
			// prefab and re-initialises the quest rows.
			InitRewards();
			PrepareList();
		}
	}
	
	protected override void OnDestroy()
	{
		// Pooled icons are handed back before the base teardown runs.
		foreach (IconEntry e in liEntryies)
			e.DestroyPooled();
		
		base.OnDestroy();
	}
}
