/*
 * Resource grab scene window. Awake flattens the scenes of all regions into one list, and the
 * arrows step through it. ShowScence rebuilds one click target per spot and requests that scene's
 * spot data, which the network handler writes into the spot objects this panel reads. Update
 * redraws the text every 30 frames so the countdowns move.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 资源争夺: 区域和场景的资源点 (品质, 占领的战队, 状态, 产出, 保护/产出/战斗倒计时, 出战玩家) 和资源点活动;
/// 打开或换场景时向服务器要场景的资源点, 点击资源点 (goSpots/资源点ID) 打开它的弹窗
/// </summary>
public class ResourceScencePanel : BaseResourceGrabPanel
{
	public UILabel lbScence;			// 区域和场景
	public UILabel lbActivity;			// 资源点活动
	public UILabel lbSpots;				// 资源点
	public GameObject btnLeft;			// 上一个场景
	public GameObject btnRight;			// 下一个场景
	public GameObject goSpots;			// 场景的资源点

	List<ResourceScenceData> m_listScence = new List<ResourceScenceData>();
	int m_iIndex = 0;

	public static void Create(object param)
	{
		CreateNew("ResourceGrab/ResourceScencePanel", param, delegate(GameObject go)
		{
			ResourceScencePanel wnd = go.GetComponent<ResourceScencePanel>();
			if (param is int)
			{
				// A scene ID given as the parameter selects that scene; an unknown ID falls back
				// to the first scene.
				wnd.m_iIndex = wnd.FindScence((int)param);
			}
			wnd.ShowScence();
		});
	}

	void Awake()
	{
		m_listScence.Clear();
		foreach (ResourceRegionData region in ResourceRegionData.GetRegions())
		{
			// Scenes keep region order, so the index walks through the regions one by one.
			m_listScence.AddRange(region.GetScences());
		}
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnLeft, gameObject, "OnButtonLeft", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnRight, gameObject, "OnButtonRight", UIButtonMessage.Trigger.OnClick, true);
	}

	void Update()
	{
		// 倒计时每秒刷新
		if (Time.frameCount % 30 == 0)
		{
			UpdateDisPlayIn();
		}
	}

	int FindScence(int iScenceID)
	{
		int i = m_listScence.FindIndex(s => s.GetID() == iScenceID);
		// FindIndex gives -1 when no scene matches, and that maps to index 0.
		return i < 0 ? 0 : i;
	}

	void OnButtonLeft()
	{
		if (m_iIndex > 0)
		{
			m_iIndex--;
			ShowScence();
		}
	}

	void OnButtonRight()
	{
		if (m_iIndex < m_listScence.Count - 1)
		{
			m_iIndex++;
			ShowScence();
		}
	}

	// 显示场景: 资源点的按钮, 并向服务器要场景的资源点
	void ShowScence()
	{
		// Labels are refreshed first so that an empty scene list still shows the not-open text
		// before returning.
		UpdateDisPlayIn();
		if (m_iIndex >= m_listScence.Count)
		{
			return;
		}
		GlobalMethod.DestroyChildren(goSpots.transform);
		foreach (ResourceSpotData spot in m_listScence[m_iIndex].GetSpots())
		{
			GameObject go = NGUITools.AddChild(goSpots);
			// Each button is named by its spot ID, which OnSpot parses back to look up the spot.
			go.name = spot.GetID().ToString();
			GlobalMethod.RegistObjectMessage(go, gameObject, "OnSpot", UIButtonMessage.Trigger.OnClick, true);
		}
		CMD_G_ResSpotApply apply = new CMD_G_ResSpotApply { iScenceID = m_listScence[m_iIndex].GetID() };
		// Only the scene ID is filled in the request.
		HandleGameNetMessage.SendNetData(Converter.StructToBytes(apply), CMD_GAME.MAIN_G_RES_SPOT, CMD_GAME.SUB_G_RES_SPOT_INFO);
	}

	void OnSpot(GameObject go)
	{
		ResourceSpotPopup.Create(ResourceSpotData.GetSpotData(m_listScence[m_iIndex].GetID(), int.Parse(go.name)));
	}

	public override void UpdateDisplay(object obj)
	{
		UpdateDisPlayIn();
	}

	public override void UpdateDisPlayIn()
	{
		btnLeft.SetActive(m_iIndex > 0);
		// The arrows hide at either end of the list.
		btnRight.SetActive(m_iIndex < m_listScence.Count - 1);

		switch (ResourceSpotData.GetActivityStatus())
		{
		case ENUM_SpotActivityStatus.eOpen:
			lbActivity.text = "[00FF00]资源点活动进行中[-] " + TimeCountDown.FormatTime(ResourceSpotData.GetActivityTime());
			break;
		case ENUM_SpotActivityStatus.eWaiting:
			lbActivity.text = "资源点活动开始倒计时 " + TimeCountDown.FormatTime(ResourceSpotData.GetActivityTime());
			break;
		default:
			lbActivity.text = string.Empty;
			break;
		}

		if (m_iIndex >= m_listScence.Count)
		{
			lbScence.text = "资源争夺尚未开放";
			lbSpots.text = string.Empty;
			return;
		}

		ResourceScenceData scence = m_listScence[m_iIndex];
		lbScence.text = scence.GetRegionData().GetName() + "  场景" + scence.GetID();

		StringBuilder sb = new StringBuilder();
		foreach (ResourceSpotData spot in scence.GetSpots())
		{
			sb.Append(spot.GetSpotName()).Append("  ");
			// Monster-held spots show no team; otherwise the team name is green for the player's
			// own spot and red for others.
			sb.Append(spot.IsMonster() ? "怪物占领" : (spot.IsMine() ? "[00FF00]" : "[FF0000]") + spot.GetTeamName() + "[-]").Append("  ");

			G_NomalValue product = spot.GetProductValue();
			if (spot.GetStatus() == ENUM_RES_SPOT_STATUS.SPOT_PRODUCTING)
			{
				// The total is the resource count for normal spots and the item count for the
				// rest.
				sb.Append("产出中 ").Append(LotteryActivitiesPanel.RewardName(product)).Append('/').Append(spot.IsNomal() ? spot.GetResCountTotal() : spot.GetItemCountTotal());
				sb.Append(" 下次").Append(TimeCountDown.FormatTime(spot.GetProductLeftTime()));
			}
			else
			{
				sb.Append("空闲");
			}

			// Protection and battle countdowns appear only while they are above zero.
			if (spot.GetProtectLeftTime() > 0)
			{
				sb.Append("  保护").Append(TimeCountDown.FormatTime(spot.GetProtectLeftTime()));
			}
			if (spot.GetOccupyLeftTime() > 0)
			{
				sb.Append("  战斗").Append(TimeCountDown.FormatTime(spot.GetOccupyLeftTime()));
			}
			sb.Append("  出战").Append(spot.GetDependPlayerNum()).Append('\n');
		}
		lbSpots.text = sb.ToString();
	}
}
