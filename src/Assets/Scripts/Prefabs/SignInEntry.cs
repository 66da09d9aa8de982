/*
 * One day in a daily sign-in reward row. Start wires the button click to OnButtonSignIn and scales
 * the icon by Day. A click sends a reward request only when Day is the current login day and its
 * reward has not been taken; otherwise it shows a toast. Setting Stat switches the mark, icon and
 * button sprites for one of four states.
 */
using UnityEngine;

#region 签到赠品条目
public class SignInEntry : Unit
{
    public UISprite spIcon;
    public UIImageButton btnSignIn;
    public GameObject goMark;
    /// <summary>
    /// Drives the icon scale and is matched against the current login day.
    /// </summary>
    public int Day = 0;

    public enum STAT
    {
        Invalid,    // 不可用的
        Valid,      // 可领取的
        Received,   // 已领取的
        Expired,    // 显示已签到
    };

    STAT mStat;     // 条目状态

    void Start()
    {
        GlobalMethod.RegistObjectMessage(btnSignIn.gameObject, gameObject, 
            "OnButtonSignIn", UIButtonMessage.Trigger.OnClick, true);

        // The scale factor is 0.5 + Day / 10, so Day 0 gives 0.5, Day 5 gives 1.0 and Day 7 gives
        // 1.2.
        spIcon.cachedTransform.localScale = new Vector3(
            spIcon.cachedTransform.localScale.x * (0.5f + Day / 2.0f / 5.0f), 
            spIcon.cachedTransform.localScale.y * (0.5f + Day / 2.0f / 5.0f),
            1.0f);
    }

    void Update()
    {
     
    }

    void OnButtonSignIn()
    {
        CMD_G_DailyLogin stDailyLogin =
            PlayerData.MyData.GetData<CMD_G_DailyLogin>(10);
        // Only today's entry can claim; bReward 0 means the reward is still unclaimed.
        if (stDailyLogin.iCurrent == Day)
        {
            if (stDailyLogin.bReward == 0) // 待领取
            {
                int nShowReward = 0;
                MasterMessage.Send("SendRequestSignInReward", nShowReward);
            }
            else
            {
                Toast.Show("今日的奖励已领取", null, "DynamicPrefabs/UIToast/Toast");
            }
        }
        else
        {
            Toast.Show("只能领取今天的奖励", null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    public STAT Stat
    {
        set
        {
            mStat = value;

            // Invalid and Valid show the icon and set grey or green button sprites. Received and
            // Expired differ only in the mark text, and both hide the button. Invalid and Valid
            // never reactivate the button, so it stays hidden after Received or Expired.
            switch (mStat)
            {
                case STAT.Invalid:
                    {
                        goMark.SetActive(false);

                        spIcon.gameObject.SetActive(true);
                        spIcon.spriteName = "icon_baoxiang3";

                        btnSignIn.normalSprite = "bt_hui";
                        btnSignIn.hoverSprite = "bt_hui";
                        btnSignIn.pressedSprite = "bt_hui";
                    }
                    break;
                case STAT.Valid:
                    {
                        goMark.SetActive(false);

                        spIcon.gameObject.SetActive(true);
                        spIcon.spriteName = "icon_baoxiang1";

                        btnSignIn.normalSprite = "bt_lv";
                        btnSignIn.hoverSprite = "bt_lv";
                        btnSignIn.pressedSprite = "bt_cheng";
                    }
                    break;
                case STAT.Received:
                    {
                        goMark.SetActive(true);
                        goMark.GetComponentInChildren<UILabel>().text = "已领取";

                        spIcon.spriteName = "icon_baoxiang2";

                        btnSignIn.gameObject.SetActive(false);
                    }
                    break;
                case STAT.Expired:
                    {
                        goMark.SetActive(true);
                        goMark.GetComponentInChildren<UILabel>().text = "已签到";

                        spIcon.spriteName = "icon_baoxiang2";

                        btnSignIn.gameObject.SetActive(false);
                    }
                    break;
            }

            // Pushes the chosen normal sprite onto the button's visible sprite; this also runs for
            // the states where the button is hidden.
            btnSignIn.target.spriteName = btnSignIn.normalSprite;
        }
        get { return mStat; }
    }

}
#endregion
