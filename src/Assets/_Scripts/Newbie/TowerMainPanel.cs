using UnityEngine;
using System.Collections;
using System.Text;

/// <summary>
/// 幻境主界面: 当前区域这一页的据点 (通过, 开启, 未开启), 选中据点的六个槽 (占领者, 占领和保护时间, 好友帮助) 和奖励
/// </summary>
public class TowerMainPanel : MasterWnd
{
	public UILabel lbArea;				// 区域和页
	public UILabel lbCheckpoints;		// 本页据点
	public UILabel lbDetail;			// 选中据点
	public GameObject btnLeft;			// 上一个据点
	public GameObject btnRight;			// 下一个据点

	int m_iCPID = 0;

	public static void Create()
	{
		CreateNew("ElemTower/TowerMainPanel");
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnLeft, gameObject, "OnButtonLeft", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnRight, gameObject, "OnButtonRight", UIButtonMessage.Trigger.OnClick, true);
	}

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		m_iCPID = TowerMethod.GetNextCPID(TowerAreaData.iMyMaxCPID);
		UpdateDisplay(null);
	}

	void OnButtonLeft()
	{
		m_iCPID = TowerMethod.GetPreCPID(m_iCPID);
		UpdateDisplay(null);
	}

	void OnButtonRight()
	{
		m_iCPID = TowerMethod.GetNextCPID(m_iCPID);
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		TowerCheckpointData cpData = TowerAreaData.GetCheckpoint(m_iCPID);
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
		for (int i = iLow; i <= iHigh && i <= area.iEndCPID; i++)
		{
			TowerCheckpointData data = TowerAreaData.GetCheckpoint(i);
			if (data == null)
			{
				continue;
			}
			sb.Append(i == m_iCPID ? "> " : "  ").Append(CPName(data)).Append(data.bBoss ? "(BOSS)" : string.Empty).Append("  ");
			sb.Append(data.IsPass() ? "[00FF00]已通过[-]" : data.IsOpen() ? "[FFC001]可挑战[-]" : "[7F7F7F]未开启[-]").Append('\n');
		}
		lbCheckpoints.text = sb.ToString();

		// 选中的据点
		sb.Length = 0;
		sb.Append(CPName(cpData)).Append('\n');
		if (!cpData.IsOpen())
		{
			sb.Append(string.Format("[FF0000]需要领主等级{0}，并通过前一个据点[-]\n", area.iGrade));
		}
		sb.Append("个人奖励：").Append(GlobalMethod.CalcAttrReward(cpData.GetCheckPoint().iPersonRewardID)).Append('\n');
		G_CostRewardGroup win = new G_CostRewardGroup();
		if (cpData.GetWinReward(!cpData.IsPass(), ref win) != 0)
		{
			sb.Append(cpData.IsPass() ? "胜利奖励：" : "首胜奖励：").Append(GlobalMethod.CalcCostString(win.iGroupID)).Append('\n');
		}

		for (int i = 0; i < ExportFile.TOWER_SLOT_NUM; i++)
		{
			sb.Append("槽").Append(i + 1).Append("：");
			int iPreCPID = 0;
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
			sb.Append("  帮助").Append(cpData.GetAleadyHelpNum(i)).Append('/').Append(TowerAreaData.MAX_BE_HELPED_NUM).Append('\n');
		}
		lbDetail.text = sb.ToString();
	}

	static string CPName(TowerCheckpointData data)
	{
		string strName = Converter.Bytes2String(data.GetCheckPoint().cName);
		return strName.Length > 0 ? strName : "据点" + data.iCPID;
	}
}
