/*
 * Handles MAIN_G_CTRL_UI messages from the server. Two sub codes are listed, but only the toast
 * handler acts: it decodes the raw payload as a string and shows it as a toast.
 */
using UnityEngine;
using System;

public class ClientUIParser : EventParser
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override CMD_GAME MainMessage
    {
        get { return CMD_GAME.MAIN_G_CTRL_UI; }
    }

    public override System.Collections.Generic.List<CMD_GAME> listSubMessages
    {
        get
        {
            System.Collections.Generic.List<CMD_GAME> submsgs = new System.Collections.Generic.List<CMD_GAME>();
            submsgs.Add(CMD_GAME.SUB_G_MB_CONTENT);
            submsgs.Add(CMD_GAME.SUB_G_TOAST_CONTENT);
            return submsgs;
        }
    }

    void SUB_G_MB_CONTENT(CMD_Net_Mes nm)
    {

    }

    void SUB_G_TOAST_CONTENT(CMD_Net_Mes nm)
    {
        // The whole payload is treated as the text, with no header unpacked first.
        Toast.Show(Converter.Bytes2String(nm.byteData), null, "DynamicPrefabs/UIToast/Toast");
    }
}
