/*
 * Builds the tower window as text. UpdateDisplay looks up checkpoint m_iCPID, stores it as
 * TowerAreaData.curCPData, and rewrites the area, page list and detail labels from it and from the
 * selected slot m_iSlot. The left and right buttons move m_iCPID, and ShowCheckpoint asks the
 * server for that checkpoint's slots. The occupy and help buttons check conditions locally, toast
 * the first that fails and otherwise send the request. Update redraws every 30 frames to refresh
 * the countdowns.
 */
using UnityEngine;
using System.Collections;
using System.Text;

/// <summary>
/// 幻境主界面: 当前区域这一页的据点 (通过, 开启, 未开启), 选中据点的六个槽 (占领者, 占领和保护时间, 好友帮助) 和奖励;
/// 选中一个槽 (goSlots/1..6) 占领它或帮助占领它的好友
/// </summary>
public class TowerMainPanel : MasterWnd
{
	public UILabel lbArea;				// 区域和页
	public UILabel lbCheckpoints;		// 本页据点
	public UILabel lbDetail;			// 选中据点
	public GameObject btnLeft;			// 上一个据点
	public GameObject btnRight;			// 下一个据点
	public GameObject goSlots;			// 六个槽
	public GameObject btnOccupy;		// 占领选中的槽
	public GameObject btnHelp;			// 帮助好友的槽

	int m_iCPID = 0;
	int m_iSlot = 0;

	public static void Create()
	{
		CreateNew("ElemTower/TowerMainPanel");
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnLeft, gameObject, "OnButtonLeft", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnRight, gameObject, "OnButtonRight", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnOccupy, gameObject, "OnButtonOccupy", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnHelp, gameObject, "OnButtonHelp", UIButtonMessage.Trigger.OnClick, true);
		// Slot buttons are named 1..TOWER_SLOT_NUM, and OnSlot turns the name back into a
		// zero-based index.
		for (int i = 1; i <= ExportFile.TOWER_SLOT_NUM; i++)
		{
			GameObject go = NGUITools.AddChild(goSlots);
			go.name = i.ToString();
			GlobalMethod.RegistObjectMessage(go, gameObject, "OnSlot", UIButtonMessage.Trigger.OnClick, true);
		}
	}

	void Update()
	{
		// 倒计时每秒刷新
		if (Time.frameCount % 30 == 0 && TowerAreaData.curCPData != null)
		{
			// Redraws the whole panel and sends no request.
			UpdateDisplay(null);
		}
	}

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		// Starts at the checkpoint GetNextCPID gives for the highest one passed.
		m_iCPID = TowerMethod.GetNextCPID(TowerAreaData.iMyMaxCPID);
		ShowCheckpoint();
	}

	void OnButtonLeft()
	{
		m_iCPID = TowerMethod.GetPreCPID(m_iCPID);
		ShowCheckpoint();
	}

	void OnButtonRight()
	{
		m_iCPID = TowerMethod.GetNextCPID(m_iCPID);
		ShowCheckpoint();
	}

	// 显示据点并向服务器要它各槽的信息
	void ShowCheckpoint()
	{
		UpdateDisplay(null);
		// Nothing is requested when the id has no config entry.
		if (TowerAreaData.curCPData != null)
		{
			Send(CMD_GAME.SUB_G_ELEMENT_TOWER_INFO);
		}
	}

	void Send(CMD_GAME sub)
	{
		// Every request carries the current checkpoint and the selected slot.
		CMD_G_ElementTowerApply apply = new CMD_G_ElementTowerApply { iCPID = m_iCPID, iSlot = m_iSlot };
		HandleGameNetMessage.SendNetData(Converter.StructToBytes(apply), CMD_GAME.MAIN_G_ELEMENT_TOWER, sub);
	}

	void OnSlot(GameObject go)
	{
		// For example, button "1" selects slot 0.
		m_iSlot = int.Parse(go.name) - 1;
		UpdateDisplay(null);
	}

	// 占领: 据点已开启, 槽已开放, 不是自己的, 占领者不在保护中
	void OnButtonOccupy()
	{
		TowerCheckpointData cpData = TowerAreaData.curCPData;
		int iPreCPID = 0;
		if (cpData == null || !cpData.IsOpen())
		{
			Toast.Show("据点尚未开启");
		}
		else if (!cpData.IsOpenedSlot(m_iSlot, ref iPreCPID))
		{
			// IsOpenedSlot fills iPreCPID with the checkpoint whose pass opens this slot; with no
			// such config, the generic message shows.
			TowerCheckpointData pre = TowerAreaData.GetCheckpoint(iPreCPID);
			Toast.Show(pre == null ? "此槽未开放" : "通过" + CPName(pre) + "后开放");
		}
		else if (cpData.IsMySlot(m_iSlot))
		{
			Toast.Show("你已占领此槽");
		}
		else if (cpData.GetSlotInfo(m_iSlot).userInfo.dwUser != 0 && cpData.GetSlotLeftProtectTime(m_iSlot) > 0)
		{
			Toast.Show("占领者在保护中，不能挑战");
		}
		else
		{
			Send(CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_APPLY);
		}
	}

	// 帮助: 好友占领的槽, 还没帮助过, 帮助次数未满
	void OnButtonHelp()
	{
		TowerCheckpointData cpData = TowerAreaData.curCPData;
		ElemTowerUserInfo user = new ElemTowerUserInfo();
		if (cpData == null || !cpData.IsFriendSlot(m_iSlot, ref user))
		{
			Toast.Show("只能帮助好友占领的槽");
		}
		else if (cpData.IsAlreadyHelpd(m_iSlot))
		{
			Toast.Show("你已帮助过" + Converter.Bytes2String(user.cNickName));
		}
		else if (cpData.IsFullHelp(m_iSlot))
		{
			Toast.Show("帮助次数已满");
		}
		else
		{
			Send(CMD_GAME.SUB_G_ELEMENT_TOWER_HELP);
		}
	}

	public override void UpdateDisplay(object obj)
	{
		TowerCheckpointData cpData = TowerAreaData.GetCheckpoint(m_iCPID);
		// curCPData is set even when null, so Update and the buttons see the missing checkpoint.
		TowerAreaData.curCPData = cpData;
		if (cpData == null)
		{
			lbArea.text = string.Empty;
			lbCheckpoints.text = "幻境尚未开放";
			lbDetail.text = string.Empty;
			return;
		}

		G_TowerArea area = new G_TowerArea();
		cpData.GetTowerArea(ref area);
		int iLow = 0, iHigh = 0, iPage = 1;
		TowerMethod.GetPageLowHighCPID(ref area, m_iCPID, ref iLow, ref iHigh, ref iPage);
		lbArea.text = string.Format("第{0}区域  第{1}页", area.iAreaID, iPage);

		// 本页据点
		StringBuilder sb = new StringBuilder();
		// Lists the page's range, cut at the area's last checkpoint, and skips ids without config.
		for (int i = iLow; i <= iHigh && i <= area.iEndCPID; i++)
		{
			TowerCheckpointData data = TowerAreaData.GetCheckpoint(i);
			if (data == null)
			{
				continue;
			}
			// "> " marks the selected checkpoint. The status is checked as passed, then open, then
			// not yet open.
			sb.Append(i == m_iCPID ? "> " : "  ").Append(CPName(data)).Append(data.bBoss ? "(BOSS)" : string.Empty).Append("  ");
			sb.Append(data.IsPass() ? "[00FF00]已通过[-]" : data.IsOpen() ? "[FFC001]可挑战[-]" : "[7F7F7F]未开启[-]").Append('\n');
		}
		lbCheckpoints.text = sb.ToString();

		// 选中的据点
		sb.Length = 0;
		sb.Append(CPName(cpData)).Append('\n');
		if (!cpData.IsOpen())
		{
			// area.iGrade is shown as the master grade needed to open the checkpoint.
			sb.Append(string.Format("[FF0000]需要领主等级{0}，并通过前一个据点[-]\n", area.iGrade));
		}
		sb.Append("个人奖励：").Append(GlobalMethod.CalcAttrReward(cpData.GetCheckPoint().iPersonRewardID)).Append('\n');
		G_CostRewardGroup win = new G_CostRewardGroup();
		// Before the first pass, the first-win reward is requested and labelled as such.
		if (cpData.GetWinReward(!cpData.IsPass(), ref win) != 0)
		{
			sb.Append(cpData.IsPass() ? "胜利奖励：" : "首胜奖励：").Append(RewardText(ref win)).Append('\n');
		}
		G_TowerTeamReward team = new G_TowerTeamReward();
		if (cpData.GetCurTeamReward(ref team) != 0)
		{
			sb.Append("团队奖励：").Append(RewardText(team.iRewardID)).Append('\n');
		}

		for (int i = 0; i < ExportFile.TOWER_SLOT_NUM; i++)
		{
			sb.Append(i == m_iSlot ? "> " : "  ").Append("槽").Append(i + 1).Append("：");
			int iPreCPID = 0;
			// Closed and empty slots print one word and skip the timer details.
			if (!cpData.IsOpenedSlot(i, ref iPreCPID))
			{
				sb.Append("[7F7F7F]未开放[-]\n");
				continue;
			}

			ElemTowerSlotInfo slot = cpData.GetSlotInfo(i);
			if (slot.userInfo.dwUser == 0)
			{
				sb.Append("无人占领\n");
				continue;
			}

			sb.Append(cpData.IsMySlot(i) ? "[00FF00]我[-]" : Converter.Bytes2String(slot.userInfo.cNickName));
			sb.Append("  剩余").Append(TimeCountDown.FormatTime(cpData.GetSlotLeftTime(i)));
			int iProtect = cpData.GetSlotLeftProtectTime(i);
			if (iProtect > 0)
			{
				sb.Append("  保护").Append(TimeCountDown.FormatTime(iProtect));
			}
			// The help count is shown against MAX_BE_HELPED_NUM.
			sb.Append("  帮助").Append(cpData.GetAleadyHelpNum(i)).Append('/').Append(TowerAreaData.MAX_BE_HELPED_NUM).Append('\n');
		}

		// 选中的槽: 占领的产出, 好友的槽帮助的奖励
		int iPre = 0;
		// Product rewards show only for an opened selected slot. Help rewards also need a friend
		// holding the slot and a reward config.
		if (cpData.IsOpenedSlot(m_iSlot, ref iPre))
		{
			G_TowerProductReward product = new G_TowerProductReward();
			cpData.GetProductReward(m_iSlot, ref product);
			sb.Append("占领").Append(TimeCountDown.FormatTime(product.iOccupyTime)).Append("产出：").Append(RewardText(product.iRewardID)).Append('\n');
			ElemTowerUserInfo user = new ElemTowerUserInfo();
			G_TowerHelpReward help = new G_TowerHelpReward();
			if (cpData.IsFriendSlot(m_iSlot, ref user) && cpData.GetHelpReward(m_iSlot, ref help) != 0)
			{
				sb.Append("帮助奖励：").Append(RewardText(help.iRewardID)).Append(cpData.IsAlreadyHelpd(m_iSlot) ? "  [00FF00]已帮助[-]" : string.Empty).Append('\n');
			}
		}
		lbDetail.text = sb.ToString();
	}

	static string RewardText(int iGroupID)
	{
		G_CostRewardGroup crg = new G_CostRewardGroup();
		// An unknown group id gives empty text.
		return FightTeamStructs.G_GetCostRewardGroup(iGroupID, ref crg) == 0 ? string.Empty : RewardText(ref crg);
	}

	// 奖励组的资源和道具
	static string RewardText(ref G_CostRewardGroup crg)
	{
		// At most one resource and one item are named, and the trailing space is trimmed when no
		// item follows.
		string str = string.Empty;
		TeamResoure res = TowerMethod.GetOneRes(ref crg);
		if (res.iID != 0)
		{
			str = LotteryActivitiesPanel.RewardName(new G_NomalValue { iType = (int)GameUtils.E_IRType.ETROP, iID = res.iID, iCount = res.iNum }) + " ";
		}
		TeamItem item = TowerMethod.GetOneItem(ref crg);
		if (item.iID != 0)
		{
			str += LotteryActivitiesPanel.RewardName(new G_NomalValue { iType = (int)GameUtils.E_IRType.ETITEM, iID = item.iID, iCount = item.iNum });
		}
		return str.TrimEnd();
	}

	static string CPName(TowerCheckpointData data)
	{
		string strName = Converter.Bytes2String(data.GetCheckPoint().cName);
		// Falls back to the checkpoint id when the configured name is empty.
		return strName.Length > 0 ? strName : "据点" + data.iCPID;
	}
}
