/*
 * Previews an eat before it is sent. Create copies the preview command and loads the dialog. Init
 * looks up the eater and each target slot in the player's emblem and attribute dictionaries, then
 * shows the eater's level, the target count and the total experience. OK picks the request to
 * send: the stored eat-all command, a single eat when one slot is set, or the eat-some command. OK
 * and Cancel both call the power window's EnterEatMode(null) and destroy the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 吞噬预览: 吞噬者, 被吞噬的纹章 (或微粒) 和能得到的经验; 确认后发出吞噬请求
/// </summary>
public class DlgElmEatPreview : MonoBehaviour
{
	const string PATH = "DynamicPrefabs/ElmWnd/DlgElmEatPreview";

	public UILabel lbInfo;
	public GameObject btnOK;
	public GameObject btnCancel;

	CMD_G_EatSomeElm m_cmdPreview;
	System.ValueType m_cmdSend;			// CMD_G_EatAllElm (一键吞噬) 或 CMD_G_EatSomeElm

	/// <param name="cmdPreview">要预览的吞噬 (吞噬者和被吞噬的槽位)</param>
	/// <param name="cmdSend">确认后发出的请求</param>
	public static void Create(GameObject parent, ref CMD_G_EatSomeElm cmdPreview, System.ValueType cmdSend)
	{
		// A ref parameter cannot be captured by an anonymous method, so the value is copied into a
		// local; the callback sees it as it was at call time.
		CMD_G_EatSomeElm cmd = cmdPreview;
		AssetBundleLoader.AddChild(parent, PATH, null, delegate(GameObject go)
		{
			if (go)
			{
				go.GetComponent<DlgElmEatPreview>().Init(cmd, cmdSend);
			}
		});
	}

	void Init(CMD_G_EatSomeElm cmdPreview, System.ValueType cmdSend)
	{
		m_cmdPreview = cmdPreview;
		m_cmdSend = cmdSend;

		Dictionary<long, System.ValueType> dictElm = PlayerData.MyData.GetDict((int)CMD_GAME.SUB_G_ELM);
		Dictionary<long, System.ValueType> dictAttr = PlayerData.MyData.GetDict((int)CMD_GAME.SUB_G_POWER_ATTR);

		StringBuilder sb = new StringBuilder();
		System.ValueType value;
		if (dictElm.TryGetValue(cmdPreview.iIdxSrc, out value))
		{
			CMD_G_ItemData src = (CMD_G_ItemData)value;
			sb.Append("吞噬者：").Append(Item.ColorName(src.iID)).Append(" Lv").Append(GetAttr(dictAttr, src).iLevel).Append('\n');
		}

		int n = 0;
		int iExp = 0;
		foreach (int iIndex in cmdPreview.arrayDst)
		{
			// Index 0 marks an unused entry in arrayDst. Indexes missing from the dictionary are
			// skipped too, so n counts only the targets found.
			if (iIndex == 0 || !dictElm.TryGetValue(iIndex, out value))
			{
				continue;
			}

			CMD_G_ItemData dst = (CMD_G_ItemData)value;
			// Each target adds the absolute base experience plus its own experience, times its
			// count, with a count of 0 treated as 1. For example, base 10, exp 5 and count 3 add
			// 45.
			iExp += (Mathf.Abs(ElmPowerStructs.GetElmMarrow(dst.iID).iBaseExp) + GetAttr(dictAttr, dst).iExp) * Mathf.Max(1, dst.iCount);
			n++;
		}

		sb.Append("吞噬").Append(n).Append("个纹章或微粒\n获得经验：[00FF00]").Append(iExp).Append("[-]");
		lbInfo.text = sb.ToString();

		GlobalMethod.RegistObjectMessage(btnOK, gameObject, "OnButtonOK", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnCancel, gameObject, "OnButtonCancel", UIButtonMessage.Trigger.OnClick, true);
	}

	static CMD_G_ElmAttr GetAttr(Dictionary<long, System.ValueType> dictAttr, CMD_G_ItemData item)
	{
		System.ValueType value;
		if (dictAttr.TryGetValue((long)item.key, out value))
		{
			return (CMD_G_ElmAttr)value;
		}
		// A missing attribute entry gives a default struct, so level and exp read as 0.
		return new CMD_G_ElmAttr();
	}

	void OnButtonOK()
	{
		// An eat-all command is sent as stored, whatever arrayDst holds.
		if (m_cmdSend is CMD_G_EatAllElm)
		{
			ElmPowerEventSender.Sender.SendEatAllElement((CMD_G_EatAllElm)m_cmdSend);
		}
		else if (CountDst() == 1)
		{
			// 只吞噬一个: 单个吞噬的请求
			CMD_G_EatElm cmd = new CMD_G_EatElm();
			cmd.iIdxSrc = m_cmdPreview.iIdxSrc;
			// Takes the first non-zero index, which CountDst has just shown to exist.
			cmd.iIdxDst = System.Array.Find(m_cmdPreview.arrayDst, i => i != 0);
			ElmPowerEventSender.Sender.SendEatElement(cmd);
		}
		else
		{
			CMD_G_EatSomeElm cmd = m_cmdPreview;
			// cmd is a struct copy, so the user id is set on it and the stored preview is left
			// unchanged.
			cmd.dwUserID = PlayerData.MyData.UserID;
			ElmPowerEventSender.Sender.SendEatSomeElement(cmd);
		}

		Close();
	}

	int CountDst()
	{
		return System.Array.FindAll(m_cmdPreview.arrayDst, i => i != 0).Length;
	}

	void OnButtonCancel()
	{
		Close();
	}

	void Close()
	{
		ElmWndPower wnd = MasterWnd.GetInstance<ElmWndPower>();
		if (wnd != null)
		{
			// The window may already be gone, hence the null check before leaving its eat state.
			wnd.EnterEatMode(null);
		}
		Destroy(gameObject);
	}
}
