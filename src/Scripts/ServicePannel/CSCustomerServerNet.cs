/*
 * Handles the customer feedback exchange with the game server. While attached, the component
 * registers for the feedback success reply in Start and unregisters in OnDestroy. HandleNetMsg
 * routes that reply to RecFeedbackSuc, which refreshes the service panel and thanks the player.
 * SendCustomerFeedback is static and packs the phone number and content into a request buffer.
 */
using UnityEngine;

public class CustomerServerNet : GameMsgHandler
{
    void Start()
    {
        RegisterNetEvent(CMD_GAME.MAIN_G_CUSTOMER_FEEDBACK,
            CMD_GAME.SUB_G_CUSTOMER_FEEDBACK_SUC);
    }
    void Update()
    {

    }

    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        // Any other main or sub ID falls through both switches and is ignored.
        switch ((CMD_GAME)netData.dwMainID)
        {
            case CMD_GAME.MAIN_G_CUSTOMER_FEEDBACK:
                {
                    switch ((CMD_GAME)netData.dwSubID)
                    {
                        case CMD_GAME.SUB_G_CUSTOMER_FEEDBACK_SUC:
                            {
                                // 回复成功
                                RecFeedbackSuc(netData.byteData);
                            }
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The payload is not read; only the arrival of the reply matters.
    /// </summary>
    private void RecFeedbackSuc(byte[] bData)
    {
        // 刷新客服面板
        MasterWnd2.UpdateDisplay<ServicePanel>(null);
        // 提示玩家提交成功
        MessageBox.Show(
            MessageBox.MB.CONFIRM,
            "感谢您对我们的支持！",
            null, null, null, null, null, null);
    }

    void OnDestroy()
    {
        UnregisterNetEventSelf();
    }

    public static void SendCustomerFeedback(string strTL, string strCTT)
    {
        // 电话
        if (strTL == null || strTL == string.Empty)
        {
            return;
        }
        // 内容
        if (strCTT == null || strCTT == string.Empty)
        {
            return;
        }

        byte[] bPlayerID = Converter.Int2Bytes((int)PlayerInfo.m_dwGameID);
        byte[] bPlayerName = System.Text.Encoding.UTF8.GetBytes(strTL);
        byte[] bRewardPoints = System.Text.Encoding.UTF8.GetBytes(strCTT);
        // The buffer layout is a 4-byte field for the player ID, a 16-byte phone slot, then
        // content capped at 256 bytes. For example, 300 content bytes give iMaxLen 256 and a
        // 276-byte buffer.
        int iMaxLen = (bRewardPoints.Length > 256) ? 256 : bRewardPoints.Length;
        // 封装请求数据
        byte[] dataBuffer = new byte[sizeof(uint) + 16 + iMaxLen];
        int iPos = 0;
        System.Array.Copy(bPlayerID, 0, dataBuffer, iPos, bPlayerID.Length);
        iPos += bPlayerID.Length;
        System.Array.Copy(bPlayerName, 0, dataBuffer, iPos, bPlayerName.Length);
        // Advances by the fixed slot size rather than the phone byte count, so a shorter number
        // leaves zero padding before the content.
        iPos += 16;
        System.Array.Copy(bRewardPoints, 0, dataBuffer, iPos, iMaxLen);

        // 发送数据
        HandleGameNetMessage.SendNetData(dataBuffer, CMD_GAME.MAIN_G_CUSTOMER_FEEDBACK,
            CMD_GAME.SUB_G_CUSTOMER_FEEDBACK);
    }

}
