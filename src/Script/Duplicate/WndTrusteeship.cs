/*
 * Runs the raid window around the shared DuplicateData.mTrusteeship object. While its state is
 * NULL, the player picks a count from 1 to NUM_MAX for the selected stage; otherwise the count,
 * stage and rewards come from the running raid. Starting checks that the stage was cleared and
 * that stamina and food cover every run before calling Init. Closing the window leaves a running
 * raid alive but closes it when idle, stopped or cancelled.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 扫荡窗口: 选次数, 开始, 中止, 取消; 显示剩余时间和每次的奖励 (扫荡本身在 DuplicateData.mTrusteeship 里进行)
/// </summary>
public class WndTrusteeship : MasterWnd
{
	private const int NUM_MAX = 10;

	public UILabel labelName;
	public UILabel labelNum;
	public UILabel labelTime;
	public UILabel labelReward;
	public GameObject btAdd;
	public GameObject btSub;
	public GameObject btStart;
	public GameObject btStop;
	public GameObject btCancel;

	private int mNum = 1;

	DuplicateTrusteeship Raid
	{
		get { return DuplicateData.mTrusteeship; }
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btAdd, gameObject, "ButtonAdd", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btSub, gameObject, "ButtonSub", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btStart, gameObject, "ButtonStart", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btStop, gameObject, "ButtonStop", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btCancel, gameObject, "ButtonCancel", UIButtonMessage.Trigger.OnClick, true);
		// Reopening during a raid shows the raid's own total instead of the default 1.
		if (Raid.mState != TrusteeshipState.NULL)
			mNum = Raid.mTotalNum;
		UpdateDisplay(null);
	}

	void Update()
	{
		// PLAYING, END and WAIT all count as running. Before a start, the label shows the per-run
		// delay multiplied by the chosen count.
		bool bRunning = Raid.mState == TrusteeshipState.PLAYING || Raid.mState == TrusteeshipState.END || Raid.mState == TrusteeshipState.WAIT;
		labelTime.text = bRunning ? "剩余时间：" + WndWorldBossInfo.TimeText(Raid.mTotalTime) : "扫荡时间：" + WndWorldBossInfo.TimeText(DuplicateData.mTrusteeDelayTime * mNum);
		btStart.SetActive(!bRunning);
		btStop.SetActive(bRunning);
	}

	//扫荡的关卡 (扫荡中为扫荡的关卡, 否则为选中的关卡)
	G_FightingScene Scene(out int world, out int scene, out int difficulty)
	{
		bool bIdle = Raid.mState == TrusteeshipState.NULL;
		world = bIdle ? DuplicateWorldMap.entryWorldSceneID : Raid.mWorldID;
		scene = bIdle ? DuplicateScenario.sceneSelectID : Raid.mSceneID;
		difficulty = bIdle ? DuplicateScenario.iDifficultyCur : Raid.mDifficulty;
		G_FightingScene pScene = new G_FightingScene();
		// World and scene are zero-based here but passed to GetFightingScene plus one; difficulty
		// is passed as is.
		ScriptInfo.GetFightingScene(world + 1, scene + 1, difficulty, ref pScene);
		return pScene;
	}

	public override void UpdateDisplay(object obj)
	{
		int world, scene, difficulty;
		labelName.text = ChatInput.BytesToString(Scene(out world, out scene, out difficulty).cSceneName);
		// During a raid the current run shows one-based, e.g. mCurrentNum 2 with 5 total reads
		// 3/5.
		labelNum.text = Raid.mState == TrusteeshipState.NULL ? mNum.ToString() : (Raid.mCurrentNum + 1) + "/" + Raid.mTotalNum;
		// Only STOP gets a heading: fewer reward entries than runs means it stopped early,
		// otherwise it finished.
		string text = Raid.mState != TrusteeshipState.STOP ? string.Empty : Raid.mRaidsRewardMap.Count < Raid.mTotalNum ? "扫荡已中止\n" : "扫荡完成\n";
		foreach (KeyValuePair<int, CMD_G_RaidsReward> item in Raid.mRaidsRewardMap)
		{
			text += "第" + (item.Key + 1) + "次：" + DuplicateMessage.RewardText(item.Value) + "\n";
		}
		labelReward.text = text;
	}

	void ButtonAdd()
	{
		if (Raid.mState == TrusteeshipState.NULL && mNum < NUM_MAX)
			mNum++;
		UpdateDisplay(null);
	}

	void ButtonSub()
	{
		if (Raid.mState == TrusteeshipState.NULL && mNum > 1)
			mNum--;
		UpdateDisplay(null);
	}

	//扫荡条件: 通关过, 体力与食物够全部次数
	void ButtonStart()
	{
		int world, scene, difficulty;
		G_FightingScene pScene = Scene(out world, out scene, out difficulty);
		if (DuplicateData.mSceneData[world].scene[scene][difficulty].sceneInfo.iSceneStar <= 0)
		{
			Toast.Show("通关后才能扫荡");
			return;
		}
		CMD_G_MasterData master = TownMain.GetMasterInfo();
		// Scene costs are negative, so current value plus cost times count must not go below zero.
		// For example, stamina 40 with cost -6 over 7 runs gives -2 and is refused.
		if (master.iStamina + pScene.iPphysical * mNum < 0)
		{
			Toast.Show("体力不足");
			return;
		}
		if (master.iFood + pScene.iFood * mNum < 0)
		{
			Toast.Show("食物不足");
			return;
		}
		Raid.mDelayTime = DuplicateData.mTrusteeDelayTime;
		Raid.Init(world, scene, difficulty, mNum, 0, DuplicateData.mTrusteeDelayTime);
		UpdateDisplay(null);
	}

	void ButtonStop()
	{
		Raid.RaidStop();
		UpdateDisplay(null);
	}

	//取消: 不再扫荡, 关闭窗口
	void ButtonCancel()
	{
		Raid.RaidCancle();
		OnButtonExit(btCancel);
	}

	//扫荡中关掉窗口时扫荡继续 (回到副本时再打开); 否则清掉扫荡
	public override void OnButtonExit(GameObject go = null)
	{
		if (Raid.mState == TrusteeshipState.NULL || Raid.mState == TrusteeshipState.STOP || Raid.mState == TrusteeshipState.CANCLE)
			Raid.RaidClose();
		base.OnButtonExit(go);
	}
}
