/*
 * Shows the player's VIP level sprite and the VIP gift item, and sends the request to claim the
 * daily VIP gift. Start lays out the reward tabs, wires the claim button and hides it; InitDisplay
 * shows it after one frame and renders. A gift ID of 0 from VIPData means nothing is left to
 * claim, and this drives both the button skin and the click result.
 */
using UnityEngine;
using System.Collections;

public class RewardVipWnd : MasterWnd
{
        public GameObject slotRoot;

        public UIImageButton btnGet;

        public UISprite spLevel;

        // Use this for initialization
        void Start()
        {
                CheckRewardFunc();

                GlobalMethod.RegistObjectMessage(btnGet.gameObject, gameObject, "OnGetVipReward", UIButtonMessage.Trigger.OnClick, true);

                btnGet.gameObject.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {
        }

        void OnGetVipReward()
        {
                // A gift ID of 0 means today's gift was already taken, so a toast is shown instead
                // of a request.
                if (VIPData.GetGiftID() == 0)
                        Toast.Show("今天的VIP奖励已领取");
                else
                        VIPNetMsg.SendVIPGiftRequest();
        }

        protected override IEnumerator InitDisplay()
        {
                yield return 1;
                btnGet.gameObject.SetActive(true);
                UpdateDisplay(null);
        }

        public override void UpdateDisplay(object obj)
        {
                if (VIPData.GetGiftID() != 0)
                        GlobalMethod.SetImageButtonSkin(btnGet, "bt_lv", "bt_lv", "bt_cheng");
                else
                        GlobalMethod.SetImageButtonSkin(btnGet, "bt_hui", "bt_hui", "bt_hui");

                G_VipType info = VIPData.GetVipType();

                // A gift item slot is built only when the VIP grade is above 0. It holds the
                // grade's gift ID with count 1, and its toggle is switched off.
                if (info.iGrade > 0)
                {
                        Slot<Item, CMD_G_ItemData>.Create<ItemSlot>(
                            slotRoot, new CMD_G_ItemData() { iID = info.iGiftID, iCount = 1 },
                            "DynamicPrefabs/UIUnit/ItemSlot",
                          (s) =>
                          {
                                  s.Toggle(false);
                          });
                }

                // The grade picks the level sprite; for example, grade 3 gives "txt_5_3".
                spLevel.spriteName = "txt_5_" + info.iGrade;
        }
}
