/*
 * Shows the rewards of a finished building event. Create loads the panel and passes the server's
 * award struct to UpdateDisplay, which builds one text line per reward, and the OK button closes
 * the panel.
 */
using UnityEngine;
using System.Collections;
using System.Text;

/// <summary>
/// 事件奖励: 建筑事件完成后得到的金币, 食物, 文明度和道具
/// </summary>
public class EventAwardPanel : MasterWnd
{
	public UILabel lbAward;
	public GameObject btnOK;

	public static void Create(CMD_G_AwardEvent stAE)
	{
		CreateNew("BuildingPanel/EventAwardPanel", null, delegate(GameObject go)
		{
			go.GetComponent<EventAwardPanel>().UpdateDisplay(stAE);
		});
	}

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnOK, gameObject, "OnButtonExit", UIButtonMessage.Trigger.OnClick, true);
	}

	public override void UpdateDisplay(object obj)
	{
		// Any other argument type is ignored, so the label keeps its previous text.
		if (!(obj is CMD_G_AwardEvent))
		{
			return;
		}

		CMD_G_AwardEvent award = (CMD_G_AwardEvent)obj;
		StringBuilder sb = new StringBuilder();
		// Gold, food and civilization lines appear only for positive amounts, and the two items
		// only for non-zero IDs; an award with none of these leaves the label empty.
		if (award.iGold > 0)
		{
			sb.Append(GWord.dictResType[1]).Append(" +").Append(award.iGold).Append('\n');
		}
		if (award.iFood > 0)
		{
			sb.Append(GWord.dictResType[4]).Append(" +").Append(award.iFood).Append('\n');
		}
		if (award.iCiviliNum > 0)
		{
			sb.Append("文明度 +").Append(award.iCiviliNum).Append('\n');
		}
		if (award.iProp1 != 0)
		{
			sb.Append(Item.ColorName(award.iProp1)).Append('\n');
		}
		if (award.iProp2 != 0)
		{
			sb.Append(Item.ColorName(award.iProp2)).Append('\n');
		}
		lbAward.text = sb.ToString();
	}
}
