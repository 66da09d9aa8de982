/*
 * Tracks a repeated automatic run of one sub-scene through TrusteeshipState. Init sets the target,
 * run count and first delay. Playing, which counts down with Time.deltaTime and so works per
 * frame, lowers the timer in PLAYING, moves to END at zero, and on the following call posts a
 * reward request and parks in WAIT. Next or RadisPlaying restarts the countdown from a given time.
 * RaidStop and RaidClose end it, and only RaidClose also returns the state to NULL and clears the
 * stored rewards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
/// <summary>
/// 副本的扫荡
/// </summary>
public class DuplicateTrusteeship
{
    public bool mIsPlaying = false;
    public float mCurrentDelayTime = 0.0f;
    public int mTotalNum = 0;
    public int mCurrentNum = 0;
    public int mWorldID = 0;
    public int mSceneID = 0;
    public int mDiamond = 0;
    /// <summary>
    /// Default per-run delay taken from DuplicateData when the object is created; Init does not
    /// change it.
    /// </summary>
    public float mDelayTime = DuplicateData.mTrusteeDelayTime;
    public TrusteeshipState mState = TrusteeshipState.NULL;
    public int mDifficulty = 1;
    /// <summary>
    /// Cleared by Init and RaidClose.
    /// </summary>
    public Dictionary<int, CMD_G_RaidsReward> mRaidsRewardMap = new Dictionary<int, CMD_G_RaidsReward>();


    public float mTotalTime
    {
        get
        {
            // Full delay for each run after the current one plus what is left of the current one.
            // Example: 5 runs, current 2, delay 30 and 10 left gives 30*2+10 = 70.
            return mDelayTime * (mTotalNum - mCurrentNum - 1) + mCurrentDelayTime;
        }
    }



    public void Playing()
    {
        if (mIsPlaying == false)
        {
            return;
        }
        // Playing continues while mCurrentNum is at most mTotalNum, so the count may equal the
        // total.
        mIsPlaying = CheckPlaying();
        if (mIsPlaying == true)
        {
            switch (mState)
            {
                case TrusteeshipState.PLAYING:
                    mCurrentDelayTime -= Time.deltaTime;
                    if (mCurrentDelayTime <= 0.0f)
                    {
                        mCurrentDelayTime = 0.0f;
                        mState = TrusteeshipState.END;
                    }
                    break;
                case TrusteeshipState.END:
                    // Switches to WAIT before sending, so the request goes out only once per
                    // countdown.
                    mState = TrusteeshipState.WAIT;
                    CMD_G_RequestReward info = new CMD_G_RequestReward();
                    info.dwUserID = PlayerInfo.m_dwGameID;
                    info.iWorldID = mWorldID;
                    info.iSceneID = mSceneID;
                    info.iDifficulty = mDifficulty;
                    byte[] dataStream = Converter.Struct2Bytes<CMD_G_RequestReward>(info);
                    HandleGameNetMessage.PostNetData(dataStream, CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_REQUEST_REWARD);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// With isStart false, the countdown waits in WAIT until Next or RadisPlaying starts it.
    /// </summary>
    public void Init(int worldID, int sceneID, int difficulty, int num, int currentNum, float delayTime, bool isStart = true)
    {
        mIsPlaying = true;
        mWorldID = worldID;
        mSceneID = sceneID;
        mDifficulty = difficulty;
        mTotalNum = num;
        mCurrentNum = currentNum;
        mCurrentDelayTime = delayTime;
        if (isStart == true)
        {
            mState = TrusteeshipState.PLAYING;
        }
        else
        {
            mState = TrusteeshipState.WAIT;
        }
        mRaidsRewardMap.Clear();
    }

    private bool CheckPlaying()
    {
        if (mCurrentNum <= mTotalNum)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts the next run with the count and remaining time supplied by the caller.
    /// </summary>
    public void Next(long time, int currentNum)
    {
        mCurrentNum = currentNum;
        mCurrentDelayTime = TimeToDelayTime(time);
        mState = TrusteeshipState.PLAYING;
    }

    public void TimeMatch(long time)
    {
        mCurrentDelayTime = TimeToDelayTime(time);
    }

    public void RadisPlaying(long time)
    {
        mState = TrusteeshipState.PLAYING;
        this.mCurrentDelayTime = TimeToDelayTime(time);
    }

    public void RaidStop()
    {
        mIsPlaying = false;
        mState = TrusteeshipState.STOP;
    }

    public void RaidCancle()
    {
        mState = TrusteeshipState.CANCLE;
    }

    public void RaidClose()
    {
        mState = TrusteeshipState.NULL;
        mIsPlaying = false;
        mRaidsRewardMap.Clear();
    }

    private bool CheckCondition()
    {
        G_FightingScene gametable = new G_FightingScene();
        ScriptInfo.GetFightingScene(mWorldID + 1, mSceneID + 1, mDifficulty, ref gametable);
        CMD_G_MasterData master = TownMain.GetMasterInfo();
        // The table food and stamina values are added to the player's totals; a sum below zero
        // shows a toast and fails.
        if (master.iFood + gametable.iFood < 0)
        {
            Toast.Show("食物不足,扫荡中止");
            return false;
        }
        if (master.iStamina + gametable.iPphysical < 0)
        {
            Toast.Show("体力不足， 扫荡中止");
            return false;
        }
        return true;
    }

    private float TimeToDelayTime(long time)
    {
        // Passes the given time through unchanged, as a float.
        return time;
    }
}
