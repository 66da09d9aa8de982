/*
 * Lists the enchant levels from the player's ENCHANT data and sets the figure sprite from the
 * count of claimed enchant rewards. Both happen one frame after opening, and the list also redraws
 * on each UpdateDisplay. The three PlayAnimation methods share PlayEffect, each with a different
 * sprite.
 */
using UnityEngine;
using System.Collections;
using System.Text;

/// <summary>
/// 附魔窗口: 各神 (iBID) 的附魔位 (iIDX) 等级; 附魔 / 奖励时播放动画
/// </summary>
public class MasterEnchant : MasterWnd
{
	public UILabel lbEnchant;
	public UISprite spBody;			// 小人 (附魔奖励越多越亮)
	public GameObject goEffect;		// 动画

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		InitBody();
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		StringBuilder sb = new StringBuilder();
		foreach (CMD_G_EnchantData data in PlayerData.MyData.GetDict(PlayerData.ENCHANT).Values)
		{
			string strGod;
			GWord.dictEnchantType.TryGetValue(data.iBID, out strGod);
			// Grades are stored from 0 and shown from 1, so iGrade 2 shows Lv3. A type missing
			// from dictEnchantType leaves the name blank.
			sb.AppendLine(strGod + " " + data.iIDX + ": Lv" + (data.iGrade + 1));
		}
		lbEnchant.text = sb.ToString();
	}

	/// 按领取的附魔奖励数显示小人
	public void InitBody()
	{
		// The sprite name carries the count: 3 claimed rewards give fumo_3.
		spBody.spriteName = "fumo_" + PlayerData.MyData.GetDict(PlayerData.ENCHANTRWD).Count;
	}

	void PlayEffect(string strSprite)
	{
		UISprite sp = goEffect.GetComponent<UISprite>();
		if (sp == null)
			sp = goEffect.AddComponent<UISprite>();
		sp.spriteName = strSprite;
		// The effect is left active after the tween. Each call resets it to half size and grows it
		// to full size in 0.5 s.
		goEffect.SetActive(true);
		goEffect.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		TweenScale.Begin(goEffect, 0.5f, Vector3.one);
	}

	/// 附魔成功
	public void PlayAnimation()
	{
		PlayEffect("fx_enchant");
	}

	/// 领取附魔奖励
	public void PlayAnimationAchieve()
	{
		PlayEffect("fx_achieve");
	}

	/// 获得神秘奖励
	public void PlayAnimationMystery()
	{
		PlayEffect("fx_mystery");
	}
}
