/*
 * Donation dialog for food, the ClanDonateItemID item and diamonds: UpdateDisplay shows what the
 * master holds, and each button checks its input against that amount through ReadCount before
 * sending one donate command with only its own field set.
 */
using UnityEngine;

/// <summary>
/// 战队捐献: 粮食, 战魂道具, 钻石
/// </summary>
public class ClanDlgDonate : BaseDlg
{
	public const int ClanDonateItemID = 5001;	// 战魂 (捐献的道具)

	public UILabel lbFood;
	public UILabel lbItem;
	public UILabel lbDiamond;
	public UIInput inFood;
	public UIInput inItem;
	public UIInput inDiamond;
	public GameObject btnFood;
	public GameObject btnItem;
	public GameObject btnDiamond;

	protected override void Start()
	{
		GlobalMethod.RegistObjectMessage(btnFood, gameObject, "OnButtonFood", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnItem, gameObject, "OnButtonItem", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnDiamond, gameObject, "OnButtonDiamond", UIButtonMessage.Trigger.OnClick, true);
		base.Start();
	}

	public override void UpdateDisplay()
	{
		CMD_G_MasterData master = TownMain.GetMasterInfo();
		lbFood.text = "[692A00]粮食: [-][0E7300]" + master.iFood + "[-]";
		lbItem.text = "[692A00]" + Converter.Bytes2String(Item.GetBase(ClanDonateItemID).szName) + ": [-][0E7300]" + MasterItem.GetItemCount(ClanDonateItemID) + "[-]";
		lbDiamond.text = "[692A00]钻石: [-][0E7300]" + master.iDiamond + "[-]";
	}

	/// <summary>
	/// Returns the amount to donate, or 0 after a toast; text that is not a number parses to 0 and
	/// counts as missing. With have 100, input "150" gives "数量不足" and keeps the text; the input is
	/// cleared only when the amount passes.
	/// </summary>
	int ReadCount(UIInput input, int have)
	{
		int n = 0;
		int.TryParse(input.text, out n);
		if (n <= 0)
		{
			Toast.Show("请输入捐献数量");
			return 0;
		}
		if (n > have)
		{
			Toast.Show("数量不足");
			return 0;
		}
		input.text = string.Empty;
		return n;
	}

	void OnButtonFood()
	{
		int n = ReadCount(inFood, TownMain.GetMasterInfo().iFood);
		if (n > 0)
		{
			// Only iFood is filled in; the item and diamond fields keep their defaults.
			CMD_G_FightTeam_Donate cmd = new CMD_G_FightTeam_Donate();
			cmd.iFood = n;
			ClanEventSender.Sender.SendClanDonateFood(cmd);
		}
	}

	void OnButtonItem()
	{
		int n = ReadCount(inItem, MasterItem.GetItemCount(ClanDonateItemID));
		if (n > 0)
		{
			CMD_G_FightTeam_Donate cmd = new CMD_G_FightTeam_Donate();
			cmd.iItemNum = n;
			ClanEventSender.Sender.SendClanDonateItem(cmd);
		}
	}

	void OnButtonDiamond()
	{
		int n = ReadCount(inDiamond, TownMain.GetMasterInfo().iDiamond);
		if (n > 0)
		{
			CMD_G_FightTeam_Donate cmd = new CMD_G_FightTeam_Donate();
			cmd.iDiamod = n;
			ClanEventSender.Sender.SendClanDonateDiamond(cmd);
		}
	}

	public static void Show(GameObject parent)
	{
		Open(parent, "ClanDlgDonate");
	}
}
