/*
 * Confirms opening or upgrading a battle flag. Show loads the dialog under PARENT, and Init
 * compares the flag rows for iLevel-1 and iLevel and wires the buttons. OK sends the upgrade
 * request for the stored type; either button destroys the dialog.
 */
using UnityEngine;

/// <summary>
/// 战旗升级 (开启) 确认: 升级后的纹章槽数量和纹章加成
/// </summary>
public class DlgBattleFlagUpgrade : MonoBehaviour
{
	const string PATH = "DynamicPrefabs/ElmWnd/DlgBattleFlagUpgrade";

	public UILabel lbInfo;
	public GameObject btnOK;
	public GameObject btnCancel;

	int m_iType = 0;

	public static void Show(GameObject parent, int iType, int iLevel)
	{
		AssetBundleLoader.AddChild(parent, PATH, null, delegate(GameObject go)
		{
			if (go)
			{
				go.GetComponent<DlgBattleFlagUpgrade>().Init(iType, iLevel);
			}
		});
	}

	void Init(int iType, int iLevel)
	{
		m_iType = iType;

		// For iLevel 1 this reads row 0, the state before opening, and the text says open instead
		// of upgrade.
		G_BattleFlag cur = ElmPowerStructs.GetBattleFlag(iLevel - 1);
		G_BattleFlag next = ElmPowerStructs.GetBattleFlag(iLevel);
		lbInfo.text = string.Format("{0}战旗到{1}级\n纹章槽：{2} → [00FF00]{3}[-]\n纹章加成：{4}% → [00FF00]{5}%[-]",
			iLevel == 1 ? "开启" : "升级", iLevel, cur.nSlot, next.nSlot, cur.fSlotFator * 100, next.fSlotFator * 100);

		GlobalMethod.RegistObjectMessage(btnOK, gameObject, "OnButtonOK", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnCancel, gameObject, "OnButtonCancel", UIButtonMessage.Trigger.OnClick, true);
	}

	void OnButtonOK()
	{
		ElmPowerEventSender.Sender.SendBattleFlagUpgrade(m_iType);
		// The dialog closes right after sending, without waiting for a reply.
		Destroy(gameObject);
	}

	void OnButtonCancel()
	{
		Destroy(gameObject);
	}
}
