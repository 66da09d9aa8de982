/*
 * Shows the enhanced level of the equipment passed in and the time left on the smithing cooldown.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// 铁匠铺 - 强化: 装备的强化等级与冷却时间
/// </summary>
public class MasterSmithing : MasterWnd
{
	public UILabel lbEquip;
	public UILabel lbCooldown;

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		CheckSmithyFunc();
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		// Only equipment data changes the level label, but every call refreshes the cooldown.
		if (obj is CMD_G_EquipData)
		{
			CMD_G_EquipData equip = (CMD_G_EquipData)obj;
			lbEquip.text = "+" + equip.iLevel;
		}

		CMD_G_CooldownData cd = PlayerData.MyData.GetData<CMD_G_CooldownData>(PlayerData.CD, (long)CD_DATATYPE.SMITHING);
		// leftTime is compared with the current time in the same total-seconds form, so the
		// difference is the seconds remaining.
		long lLeft = cd.leftTime - GlobalMethod.CalcTotalSeconds(DateTime.Now);
		// Shown as minutes and seconds, two digits each: 125 gives 02:05. Minutes are not capped,
		// so 6000 gives 100:00, and zero or less blanks the label.
		lbCooldown.text = lLeft > 0 ? string.Format("{0:00}:{1:00}", lLeft / 60, lLeft % 60) : string.Empty;
	}

	/// 强化成功的动画
	public void PlayAnimation()
	{
		lbEquip.cachedTransform.localScale = new Vector3(1.5f, 1.5f, 1);
		TweenScale.Begin(lbEquip.gameObject, 0.3f, Vector3.one);
	}
}
