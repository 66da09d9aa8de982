/*
 * Sends element-power requests to the server. Each public method builds or takes a request struct,
 * serializes it with Converter.Struct2Bytes and sends it under the element-power main code with
 * its own sub-code; most methods then log the request.
 */
using UnityEngine;
using System;
using System.Text;

public class ElmPowerEventSender : MonoBehaviour {
    /// <summary>
    /// Set in Start, so Sender returns null until that Start has run, and a later instance
    /// overwrites it.
    /// </summary>
    static ElmPowerEventSender mSender;

    public ElmPowerEventSender() { }

    public static ElmPowerEventSender Sender { get { return mSender; } }

    void Start() {
        mSender = this;
    }

    void Update() {

    }

    #region ==== 发送的消息 ====
    
    /// <summary>
    /// Shared by every request method; only the sub-code differs between them.
    /// </summary>
    public void SendMessage<T>(T st, CMD_GAME sub) where  T : struct {
        var byteData = Converter.Struct2Bytes(st);
        HandleGameNetMessage.SendNetData(byteData, CMD_GAME.MAIN_G_ELEMENT_POWER, sub);
    }

    public void SendBattleFlagUpgrade(int iType) {
        var st = new CMD_G_BattleFlagUpgrade() { dwUserID = PlayerData.MyData.UserID, iType = iType };
        SendMessage(st, CMD_GAME.SUB_G_BATTLE_FLAG_UPGRADE);
        Debug.Log("Send Req: Flag Upgrade " + iType);
    }
    
    public void SendEatElement(CMD_G_EatElm st) {
        SendMessage(st, CMD_GAME.SUB_G_EAT_ELM);
        Debug.Log("Send Req: Eat Elm " + st.iIdxSrc + " --> " + st.iIdxDst);
    }

    public void SendEatSomeElement(CMD_G_EatSomeElm st) {
        SendMessage(st, CMD_GAME.SUB_G_EAT_SOMEELM);
        var sb = new StringBuilder();
        // Zero entries in arrayDst are left out of the log line, so only nonzero target indexes
        // appear.
        foreach (var s in st.arrayDst) {
            if (s != 0) {
                sb.Append(s).Append(' ');
            }
        }
        Debug.Log("Send Req: Eat Some Elm " + st.iIdxSrc + " --> " + sb.ToString());
    }

    public void SendEatAllElement(CMD_G_EatAllElm st) {
        SendMessage(st, CMD_GAME.SUB_G_EAT_ALLELM);
        Debug.Log("Send Req: Eat All Elm");
    }

    public void SendEquipElement(CMD_G_EquipElm st) {
        SendMessage(st, CMD_GAME.SUB_G_EQUIP_ELM);
        Debug.LogFormat("Send Req: Equip Elm [{0}] = {1} -> {2}", st.iType, st.iSlotFrom, st.iSlotTo);
    }
    
    public void SendIncElmSlot() {
        var st = new CMD_G_IncBagSlot() { dwUserID = PlayerData.MyData.UserID, iCount = 4 };
        SendMessage(st, CMD_GAME.SUB_G_INC_ELMSLOT);
    }
    #endregion
}
