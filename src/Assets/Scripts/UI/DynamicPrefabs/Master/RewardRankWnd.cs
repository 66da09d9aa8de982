/*
 * Shows the player's rank name, rank icon and salary in food and gold, and sends the request to
 * claim the rank salary. Start lays out the reward tabs, wires the claim button, clears the labels
 * and hides the button. After one frame, InitDisplay shows the button only if the Rank function is
 * unlocked, then renders. Whether the salary can be claimed comes from the RankReward daily-quest
 * entry: it can when iFinish is 0 or iCurrent is below iFinish.
 */
using UnityEngine;
using System.Collections;

public class RewardRankWnd : MasterWnd
{
        public UISprite spRankIcon;
        public UILabel lbRankName;
        public UILabel lbSalaryFood;
        public UILabel lbSalaryGold;
        public UIImageButton btnGet;
        // Use this for initialization
        void Start()
        {
                CheckRewardFunc();

                GlobalMethod.RegistObjectMessage(btnGet.gameObject, gameObject, "OnButtonRankSalary", UIButtonMessage.Trigger.OnClick, true);

                lbRankName.text = string.Empty;
                lbSalaryFood.text = string.Empty;
                lbSalaryGold.text = string.Empty;
                btnGet.gameObject.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {
        }

        void OnButtonRankSalary()
        {
                CMD_G_DailyQuestData Data = PlayerData.MyData.GetData<CMD_G_DailyQuestData>(
                    (int)PlayerData.DICT_TYPE.QuestInfo,
                    (int)PlayerData.QUEST_ID.RankReward);

                // This is the same claimable test as in UpdateDisplay and CheckRewardFunc; when it
                // fails, only the already-claimed toast is shown.
                if (Data.iFinish == 0 ||
                    Data.iCurrent < Data.iFinish)
                        MasterMessage.Send("SendReqRankSalary");
                else
                        Toast.Show("已经领取");
        }

        protected override IEnumerator InitDisplay()
        {
                yield return 1;
                if (MainUI.GetFunc(MainUI.FUNC.Rank))
                        btnGet.gameObject.SetActive(true);
                UpdateDisplay(null);
        }

        public override void UpdateDisplay(object obj)
        {
                CMD_G_DailyQuestData Data = PlayerData.MyData.GetData<CMD_G_DailyQuestData>(
                    (int)PlayerData.DICT_TYPE.QuestInfo,
                    (int)PlayerData.QUEST_ID.RankReward);

                // Active skin while the salary is claimable, grey otherwise.
                if (Data.iFinish == 0 ||
                    Data.iCurrent < Data.iFinish)
                        GlobalMethod.SetImageButtonSkin(btnGet, "bt_lv", "bt_lv", "bt_cheng");
                else
                        GlobalMethod.SetImageButtonSkin(btnGet, "bt_hui", "bt_hui", "bt_hui");

                // 显示军衔信息
                CMD_G_MasterData info = TownMain.GetMasterInfo();

                G_RankStatus rankData = new G_RankStatus();
                ScriptInfo.GetRankStatus(info.iRank, ref rankData);

                // The rank name is held as bytes in the rank table and converted for display.
                lbRankName.text = Converter.Bytes2String(rankData.strName);

                // Five ranks share one icon through integer division. Ranks 1–5 give "jx_1", rank
                // 6 gives "jx_2", and rank 0 gives "jx_0".
                spRankIcon.spriteName = "jx_" + (info.iRank + 4) / 5;

                // The food coefficient is truncated to int before it is scaled by the player's
                // grade.
                lbSalaryFood.text = ScriptMethod.G_GetRankingFood((int)rankData.fFoodCoefficient, info.iGrade).ToString();
                lbSalaryGold.text = ScriptMethod.G_GetRankingGold(rankData.iSalaryGold, info.iGrade).ToString();
        }
}
