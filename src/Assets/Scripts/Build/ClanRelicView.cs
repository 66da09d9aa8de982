/*
 * Clan relic window; players outside a clan get a toast instead. Otherwise it shows the clan grade
 * against the boss unlock grade, and Enter opens the boss fight only when boss info is already in
 * the clan data.
 */
using UnityEngine;

/// <summary>
/// 造物主遗迹: 战队的召唤法阵, 有人召唤了战队BOSS时可进入
/// </summary>
public class ClanRelicView : ClanWndView
{
	public UILabel m_lbClanGrade;
	public UILabel m_lbTip;
	public GameObject m_btEnter;

	public static void ClickRelic()
	{
		if (ClanData.MyData == null)
		{
			Toast.Show("需要加入战队才可进入幻境");
			return;
		}
		CreateNew("Clan/ClanRelicView", null, (GameObject go) =>
		{
			go.GetComponent<ClanRelicView>().UpdateData();
		});
	}

	private void UpdateData()
	{
		GlobalMethod.RegistObjectMessage(m_btEnter, gameObject, "ClickEnter", UIButtonMessage.Trigger.OnClick, true);

		CMD_G_FightTeamBase baseInfo = CurrentClan.GetData<CMD_G_FightTeamBase>((int)E_ClanItem.MyFightBase);
		int iOpenGrade = FightTeamStructs.GetBossOpenGrade();
		m_lbClanGrade.text = "战队等级 LV" + baseInfo.iGrade;
		// For example, clan grade 4 with an unlock grade of 5 shows the "reach grade 5" hint.
		m_lbTip.text = baseInfo.iGrade >= iOpenGrade ? "召唤法阵已开启" : "战队等级达到" + iOpenGrade + "级开启召唤法阵";
	}

	private void ClickEnter()
	{
		if (!CurrentClan.hasData(ClanData.Key.BOSS_INFO))
		{
			Toast.Show("还没有人召唤战队BOSS");
			return;
		}
		// Closes this view before opening the fight.
		OnClose();
		ClanRelicFight.Create();
	}
}
