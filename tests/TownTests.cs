using System;
using System.IO;
using System.Threading;
using Servers;
using UnityEngine;
using Xunit;

// Jobs of the town area: entering the town, the lord's data and windows, against the sample game server.
public class TownTests : GameTest
{
	const string UI = "/Anchor/PanelUI/MainUI/";

	public override void Dispose()
	{
		StandInServers.Stop();
		base.Dispose();
	}

	static bool RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 300 && !done(); i++) { Engine.Step(); Thread.Sleep(10); }
		return done();
	}

	static string Text(string path) { return GameObject.Find(path).GetComponentInChildren<UILabel>().text; }

	// Enters the game against the sample servers as the server list does, and runs until the town is up.
	void EnterTown()
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "samples"))) { dir = Path.GetDirectoryName(dir); }
		StandInServers.Start(Path.Combine(dir, "samples", "serve"), 0, 0, 0);
		PlayerInfo.m_validate.iUserID = 10001;
		HandleGameNetMessage.Connect("127.0.0.1", StandInServers.Game.Port, EnterGame.SendEnter);
		Assert.True(RunUntil(() => MainUI.Singleton != null));
		Engine.Step(2);
	}

	[Fact]
	public void EnteringShowsTheLordAndTheFunctionsHisGradeOpens()
	{
		EnterTown();
		Assert.Equal("Town", Application.loadedLevelName);
		Assert.Equal("领主", Text(UI + "m_lbName"));
		Assert.Equal("5", Text(UI + "m_numGrade"));
		Assert.Equal("1000", Text(UI + "m_lbGold"));
		Assert.Equal("50", Text(UI + "m_lbDiamond"));
		Assert.Equal("500", Text(UI + "m_lbFood"));
		Assert.Equal("80/100", Text(UI + "sldStamina"));
		Assert.Equal(0.5f, MainUI.Singleton.sldExp.sliderValue);
		// the skill opens at grade 3, the battle array and the clan at 6
		Assert.True(MainUI.Singleton.btnSkill.gameObject.activeSelf);
		Assert.False(MainUI.Singleton.btnArray.gameObject.activeSelf);
		Assert.False(MainUI.Singleton.btnClan.gameObject.activeSelf);
	}

	[Fact]
	public void BagListsItemsByTabSortsShowsTipsAndMovesByDrag()
	{
		EnterTown();
		GameObject.Find(UI + "Button - Bag").SendMessage("OnClick");
		Engine.Step(3);
		const string BAG = "/Anchor/PanelUI 1 Window/WndBag/";
		Func<int, GameObject> cell = i => GameObject.Find(BAG + "pnClip/" + i);
		Func<int, string> icon = i => cell(i).GetComponentInChildren<Item>()?.spIcon.spriteName;
		Assert.Equal("it_1001", icon(101));
		Assert.Equal("it_2001", icon(104));
		Assert.Equal("it_1002", GameObject.Find(BAG + "slotEquip/12").GetComponentInChildren<Item>().spIcon.spriteName);

		// the gem tab shows the gem only
		GameObject.Find(BAG + "Tabs/ckGem").SendMessage("OnClick");
		Assert.Null(cell(101));
		Assert.Equal("it_3001", icon(106));
		GameObject.Find(BAG + "Tabs/ckAll").SendMessage("OnClick");

		// sorting asks the server, which answers with the packed bag
		GameObject.Find(BAG + "btnSort").SendMessage("OnClick");
		Assert.True(RunUntil(() => icon(102) == "it_2001"));
		Assert.Equal("it_3001", icon(103));
		Assert.Null(icon(104));

		// an item's tip
		cell(101).SendMessage("OnClick");
		Assert.Equal("[00FF00]铁剑[-]\n普通的铁剑，攻击+20", GameObject.Find(BAG + "pnUnit/ItemTip").GetComponent<BaseTip>().lbText.text);

		// dragging the sword onto the weapon slot asks to move it; the answer equips it
		GameObject weapon = GameObject.Find(BAG + "slotEquip/11");
		cell(101).SendMessage("OnDrag", Vector2.one);
		UICamera.lastHit.collider = weapon.GetComponent<Collider>();
		cell(101).SendMessage("OnPress", false);
		Assert.True(RunUntil(() => weapon.GetComponentInChildren<Item>() != null));
		Assert.Equal(1001, weapon.GetComponentInChildren<Item>().Data.iID);
		Assert.Null(icon(101));
	}
}
