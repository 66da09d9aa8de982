/*
 * Shows one resource spot in a popup and sends occupy or harvest requests for it. Create stores
 * the spot in a static field and opens the prefab through MasterWnd2.Create. Start then copies the
 * spot into the instance, wires both buttons and draws the text. Update redraws every 30 frames so
 * the countdowns move. Sending a request sets m_bWaiting, which makes both buttons and OnClose do
 * nothing until UpdateDisplayIn clears it and redraws.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// 资源点弹窗: 品质, 占领的战队和宣言, 状态, 产出, 各倒计时, 出战玩家; 抢夺, 收获.
/// 请求发出后到回复之前挡住输入 (按钮和点击窗外都不起作用)
/// </summary>
public class ResourceSpotPopup : BaseResourceGrabPopup
{
	public UISprite spIcon;				// 品质图标
	public UILabel lbInfo;				// 资源点信息
	public GameObject btnOccupy;		// 抢夺
	public GameObject btnHarvest;		// 收获

	/// <summary>
	/// Hand-off from Create to Start: Start runs after the prefab has been made, so it reads
	/// whichever spot the latest Create stored.
	/// </summary>
	static ResourceSpotData ms_spot = null;
	ResourceSpotData m_spot;
	bool m_bWaiting = false;

	public static void Create(ResourceSpotData spot)
	{
		if (spot == null)
		{
			return;
		}
		ms_spot = spot;
		MasterWnd2.Create("ResourceGrab/ResourceSpotPopup", null, null, EventBlocker.EventBlockType.Cancel);
	}

	void Start()
	{
		m_spot = ms_spot;
		GlobalMethod.RegistObjectMessage(btnOccupy, gameObject, "OnButtonOccupy", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnHarvest, gameObject, "OnButtonHarvest", UIButtonMessage.Trigger.OnClick, true);
		Show();
	}

	/// <summary>
	/// The redraw follows frame numbers, not the clock: frames 30, 60, 90 and so on redraw, which
	/// is once a second at 30 fps and twice a second at 60 fps.
	/// </summary>
	void Update()
	{
		// 倒计时每秒刷新
		if (Time.frameCount % 30 == 0 && m_spot != null)
		{
			Show();
		}
	}

	/// <summary>
	/// Clears the wait flag and redraws. No other method clears the flag, so the buttons and
	/// closing stay locked until this is called.
	/// </summary>
	public override void UpdateDisplayIn()
	{
		m_bWaiting = false;
		Show();
	}

	public override void OnClose()
	{
		// While a request is out, a close from the exit button or an outside click is dropped, so
		// the window stays until the reply redraws it.
		if (!m_bWaiting)
		{
			base.OnClose();
		}
	}

	// 抢夺: 要有战队, 不是本战队的, 不在保护中, 食物足够
	void OnButtonOccupy()
	{
		if (m_bWaiting)
		{
			return;
		}
		// The checks run in order and only the first failing one is shown. A player with no team
		// sees only the join prompt, even if food is also short.
		if (ClanData.MyData == null)
		{
			Toast.Show("请先加入战队");
		}
		else if (m_spot.IsMine())
		{
			Toast.Show("已是本战队的资源点");
		}
		else if (m_spot.GetProtectLeftTime() > 0)
		{
			Toast.Show("资源点在保护中，不能抢夺");
		}
		else if (TownMain.GetMasterInfo().iFood < m_spot.GetFoodCost())
		{
			Toast.Show("食物不足");
		}
		else
		{
			Send(CMD_GAME.SUB_G_RES_SPOT_OCCUPY_APPLY);
		}
	}

	// 收获: 本战队的资源点, 有产出
	void OnButtonHarvest()
	{
		if (m_bWaiting)
		{
			return;
		}
		if (!m_spot.IsMine())
		{
			Toast.Show("只能收获本战队的资源点");
		}
		else if (m_spot.GetResCountCur() <= 0)
		{
			Toast.Show("没有可收获的资源");
		}
		else
		{
			Send(CMD_GAME.SUB_G_RES_SPOT_HARVEST);
		}
	}

	void Send(CMD_GAME sub)
	{
		CMD_G_ResSpotInfo info = m_spot.GetSpotInfo();
		CMD_G_ResSpotApply apply = new CMD_G_ResSpotApply { iScenceID = info.iScenceID, iSpotID = info.iSpotID };
		// The flag is set before sending, so a second click is already ignored.
		m_bWaiting = true;
		HandleGameNetMessage.SendNetData(Converter.StructToBytes(apply), CMD_GAME.MAIN_G_RES_SPOT, sub);
	}

	void Show()
	{
		spIcon.spriteName = m_spot.GetIconName();
		StringBuilder sb = new StringBuilder();
		sb.Append(m_spot.GetSpotName()).Append('\n');
		// Monster spots show plain text. Team names are wrapped in NGUI color markup, green for
		// the own team and red otherwise, and closed by [-].
		sb.Append("占领：").Append(m_spot.IsMonster() ? "怪物" : (m_spot.IsMine() ? "[00FF00]" : "[FF0000]") + m_spot.GetTeamName() + "[-]").Append('\n');
		if (m_spot.GetVectorySign().Length > 0)
		{
			sb.Append("宣言：").Append(m_spot.GetVectorySign()).Append('\n');
		}
		G_NomalValue product = m_spot.GetProductValue();
		// Only the producing state shows the countdown to the next output. Full shows the amount
		// in red, and any other status reads as idle.
		switch (m_spot.GetStatus())
		{
		case ENUM_RES_SPOT_STATUS.SPOT_PRODUCTING:
			sb.Append("产出中：").Append(LotteryActivitiesPanel.RewardName(product)).Append('/').Append(m_spot.GetResCountTotal());
			sb.Append("  下次").Append(TimeCountDown.FormatTime(m_spot.GetProductLeftTime())).Append('\n');
			break;
		case ENUM_RES_SPOT_STATUS.SPOT_FULL:
			sb.Append("[FF0000]产量已满[-]：").Append(LotteryActivitiesPanel.RewardName(product)).Append('\n');
			break;
		default:
			sb.Append("空闲\n");
			break;
		}
		sb.Append("每次产出：").Append(m_spot.GetProductCount()).Append('\n');
		if (m_spot.GetProtectLeftTime() > 0)
		{
			sb.Append("保护：").Append(TimeCountDown.FormatTime(m_spot.GetProtectLeftTime())).Append('\n');
		}
		if (m_spot.GetOccupyLeftTime() > 0)
		{
			sb.Append("占领剩余：").Append(TimeCountDown.FormatTime(m_spot.GetOccupyLeftTime())).Append('\n');
		}
		sb.Append("出战：");
		foreach (ResFightTeamMemInfo mem in m_spot.GetDependMem())
		{
			// Slots with user ID 0 are empty and are skipped.
			if (mem.dwUserID != 0)
			{
				sb.Append(Converter.Bytes2String(mem.cNickName)).Append('(').Append(mem.iFightingPower).Append(") ");
			}
		}
		sb.Append(m_spot.NoDepend() ? "[FF0000]无人出战[-]" : string.Empty).Append('\n');
		sb.Append("抢夺消耗食物：").Append(m_spot.GetFoodCost());
		lbInfo.text = sb.ToString();
	}
}
