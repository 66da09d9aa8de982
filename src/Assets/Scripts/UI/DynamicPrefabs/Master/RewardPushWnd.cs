/*
 * Shows the pushed-present rewards one page at a time, with left and right arrows and a page
 * indicator. Start lays out the reward tabs and wires the three buttons. InitDisplay waits one
 * frame, sets page 1 and renders. Each render looks up the current page's slot key in
 * ActivitiesData, rebuilds the grid of reward slots, and refreshes the description, the indicator
 * and the arrows. The arrow handlers only move m_iPage and re-render; the page stays in range
 * because the arrows are hidden on the first and last pages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RewardPushWnd : MasterWnd
{
        public GameObject slotRoot;
        public UIImageButton btnGet;

        public RewardSlot slotReward;

        // 上一页下一页
        public GameObject m_btLeft;
        public GameObject m_btRight;

        // 翻页容器
        public CheckboxControl m_boxControl;

        // 描述
        public UILabel m_lbTip;

        // 监视拖动
        public GameObject m_drag;

        /// <summary>
        /// 1-based page, matched against the keys of the page-to-slot dictionary from
        /// ActivitiesData.GetPresentsPageSlot.
        /// </summary>
        int m_iPage; // 当前页

        /// <summary>
        /// Slot copies shown for the current page; every UpdateDisplay destroys them and empties
        /// the list before building new ones.
        /// </summary>
        List<RewardSlot> listReward = new List<RewardSlot>();

        private void Start()
        {
                // CheckRewardFunc finds GOCheck/ckVIP, ckRank and ckPush under this window, so the
                // prefab must contain them.
                CheckRewardFunc();

                GlobalMethod.RegistObjectMessage(btnGet.gameObject, gameObject, "OnButtonGet", UIButtonMessage.Trigger.OnClick, true);
                GlobalMethod.RegistObjectMessage(m_btLeft, gameObject, "OnButtonLeft", UIButtonMessage.Trigger.OnClick, true);
                GlobalMethod.RegistObjectMessage(m_btRight, gameObject, "OnButtonRight", UIButtonMessage.Trigger.OnClick, true);
        }

        void Update()
        {
        }

        void OnButtonGet()
        {
        }

        void OnButtonLeft()
        {
                // There is no lower bound here; UpdateDisplay hides the left arrow on page 1, so
                // the UI cannot step below it.
                m_iPage--;
                UpdateDisplay(m_iPage);
        }

        void OnButtonRight()
        {
                // There is no upper bound here; UpdateDisplay hides the right arrow once the page
                // equals the page count.
                m_iPage++;
                UpdateDisplay(m_iPage);
        }

        protected override IEnumerator InitDisplay()
        {
                // Waits one frame before the first render, then always starts from page 1.
                yield return 1;
                m_iPage = 1;
                UpdateDisplay(null);
        }

        /// <summary>
        /// The argument is ignored and the page always comes from m_iPage, so the paging handlers
        /// change m_iPage first and then call this.
        /// </summary>
        public override void UpdateDisplay(object obj)
        {
                int iPage = m_iPage;

                foreach (RewardSlot slot in listReward)
                        Destroy(slot.gameObject);

                listReward.Clear();

                // Starts with the active skin; the last step turns it grey when no present is
                // left.
                GlobalMethod.SetImageButtonSkin(btnGet, "bt_lv", "bt_lv", "bt_cheng");

                // 获取某一个分页对应的 dictProentInfo.Key
                Dictionary<int, int> dict = ActivitiesData.GetPresentsPageSlot();

                int iSlot;
                // An unknown page logs an error and returns, leaving the slots destroyed and the
                // description, indicator and arrows unchanged.
                if (!dict.TryGetValue(iPage, out iSlot)) // Key 为 Page
                {
                        Debug.LogError("error page = " + iPage);
                        return;
                }

                List<CMD_G_Present> myPresents = ActivitiesData.GetPresentsData(iSlot);

                if (myPresents != null && myPresents.Count > 0)
                {
                        // The template is switched on while it is cloned so the copies start
                        // active, and it is switched off again after the loop.
                        slotReward.gameObject.SetActive(true);

                        for (int i = 0; i < myPresents.Count; i++)
                        {
                                RewardSlot slot = null;

                                if (i < listReward.Count)
                                {
                                        slot = listReward[i];
                                        slot.gameObject.SetActive(true);
                                }
                                else
                                {
                                        slot = NGUITools.AddChild(slotRoot, slotReward.gameObject).GetComponent<RewardSlot>();
                                        listReward.Add(slot);
                                }

                                slot.AddObj(new CMD_G_ItemData { iIndex = myPresents[i].iIndex,
                                    iID = myPresents[i].iP_ID,
                                    iCount = myPresents[i].iP_Count });
                                // Four columns 100 units apart, rows 120 units down. For example,
                                // i = 5 gives column 1 and row 1, so (100, -120, 0).
                                slot.cachedTransform.localPosition = new Vector3((i % 4) * 100, -(i / 4) * 120, 0);
                                // A slot is enabled only when its present has a non-zero dwUID.
                                slot.Enable(myPresents[i].dwUID != 0);
                        }

                        for (int j = myPresents.Count; j < listReward.Count; j++)
                                listReward[j].gameObject.SetActive(false);

                        slotReward.gameObject.SetActive(false);
                }

                // 描述变化
                m_lbTip.text = "[633100]" + ActivitiesData.GetPresentDesc(iSlot);

                // 设置翻页
                int iCounti = dict.Count;
                // One indicator box per page in the dictionary, with the current page checked.
                m_boxControl.CreateBox(iCounti);
                m_boxControl.SetCheckbox(iPage);
                // Assumes pages are numbered 1 to count. With 3 pages, page 3 hides the right
                // arrow and page 1 hides the left.
                if (iCounti == iPage) // 设定箭头
                        m_btRight.SetActive(false);
                else
                        m_btRight.SetActive(true);

                if (iPage == 1)
                        m_btLeft.SetActive(false);
                else
                        m_btLeft.SetActive(true);

                BoxCollider box = NGUITools.AddWidgetCollider(m_drag);
                // Subtracting the centre's own z puts the drag collider's centre at local z = 0.
                box.center = box.center - new Vector3(0, 0, box.center.z);

                // Overrides the active skin from above with grey when ActivitiesData reports no
                // present.
                if (!ActivitiesData.hasPresent())
                        GlobalMethod.SetImageButtonSkin(btnGet, "bt_hui", "bt_hui", "bt_hui");
        }

        void NewObject()
        {
        }
}
