using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

// Jobs of the elements area: the element window (ElmWndPower) from the main UI's element button, against the sample
// game server: the lord's and his armies' flags and elements, eating elements, equipping, opening slots, the flag.
public class ElementsTests : GameTest
{
	/// <summary>
	/// Paths of the element window's parts are this prefix plus the part's path under the window.
	/// </summary>
	const string WND = "WndElmPower/";

	/// <summary>
	/// The window is only taken as open once the swordsman's avatar (101) is there, since later
	/// steps click it.
	/// </summary>
	static void OpenWindow()
	{
		EnterTown();
		Click("MainUI/btnElmPower");
		WaitFor(WND + "pnAvatar/101");
	}

	/// <summary>
	/// Null when the slot holds no Item; the slot itself has to exist, or the lookup on its
	/// GameObject fails.
	/// </summary>
	static string Icon(string slot)
	{
		Item item = GameObject.Find(WND + slot).GetComponentInChildren<Item>();
		return item == null ? null : item.spIcon.spriteName;
	}

	static string Text(string path) { return WaitFor(path).GetComponent<UILabel>().text; }

	static ElmSlot Slot(string slot) { return GameObject.Find(WND + slot).GetComponent<ElmSlot>(); }

	/// <summary>
	/// The frame's absence fails the test with the sub's name; when the sub was sent more than
	/// once, the newest frame is returned.
	/// </summary>
	static Frame Sent(CMD_GAME sub)
	{
		Frame frame = null;
		Assert.True(RunUntil(() => (frame = Received(sub)) != null), "not sent: " + sub);
		return frame;
	}

	static Frame Received(CMD_GAME sub)
	{
		lock (StandInServers.Game.Received) { return StandInServers.Game.Received.LastOrDefault(f => f.Main == (uint)CMD_GAME.MAIN_G_ELEMENT_POWER && f.Sub == (uint)sub); }
	}

	static bool Toasted(string text)
	{
		// Any live toast with exactly this text counts; 900 frames give a toast three times the
		// usual wait.
		return RunUntil(() => Object.FindObjectsOfType(typeof(Toast)).Any(t => ((Toast)t).lbText.text == text), 900);
	}

	[Fact]
	public void WindowShowsTheFlagsOfTheLordAndHisArmiesAndTheSortedElements()
	{
		OpenWindow();
		// the lord's flag (level 1: two slots, +10%) is empty; the bag holds two elements and three particles
		Assert.Equal("领主", Text(WND + "lbName"));
		Assert.Equal("LV.1", Text(WND + "lbLevel"));
		Assert.Equal("战旗等级 Lv1\n[FFC001](纹章加成增加10%)[-]", Text(WND + "lbFlagGrade"));
		Assert.Null(Icon("goSlots/FlagSlot1"));
		// The bag is shown in slot order, 1001 to 1003.
		Assert.Equal(new[] { "it_9001", "it_9002", "it_9101" }, new[] { 1001, 1002, 1003 }.Select(i => Icon("pnElms/ElmSlot" + i)));
		Assert.Equal("3", GameObject.Find(WND + "pnElms/ElmSlot1003").GetComponentInChildren<Item>().lbCnt.text);
		// 8 open slots, then 4 to open
		Assert.Equal(4, GameObject.Find(WND + "pnElms").GetComponentsInChildren<ElmSlot>().Count(s => s.elmIndex == 0));
		// out of eat mode a click shows the element's tip, no eating message (confirm and cancel show in eat mode only)
		Click(WND + "pnElms/ElmSlot1002");
		// Out of eat mode a click raises no toast.
		Assert.Empty(Object.FindObjectsOfType(typeof(Toast)));

		// the swordsman's flag carries a fire element (attack 15 at level 2: +10% a level, +10% of the flag)
		Click(WND + "pnAvatar/101");
		Assert.Equal("剑士", Text(WND + "lbName"));
		Assert.Equal("it_9001", Icon("goSlots/FlagSlot1"));
		Assert.Equal("攻击      [00FF00]+2[-]\n", Text(WND + "lbFlagAttr"));
		Assert.Equal("战斗力：18", Text(WND + "lbPower"));

		// sorting: the server sends the bag in its new order; the button waits 10 seconds
		Click(WND + "btnSort");
		// The new order only shows once the server's reply is in, so the test waits for it.
		Assert.True(RunUntil(() => Icon("pnElms/ElmSlot1001") == "it_9002"));
		Assert.Equal("it_9001", Icon("pnElms/ElmSlot1002"));
		// The button counts its wait down in its label, and a second click within it only toasts.
		Assert.Equal("整理(9)", Text(WND + "btnSort/Label"));
		Click(WND + "btnSort");
		Assert.True(Toasted("请稍后再进行此操作"));
	}

	[Fact]
	public void EatingOneShowsThePreviewThenTheResult()
	{
		OpenWindow();
		// the fire element (quality 2) cannot eat the better earth element (3); a cancelled preview sends nothing
		Slot("pnElms/ElmSlot1001").SendMessage("OnDoubleClick");
		Assert.False(Slot("pnElms/ElmSlot1002").isCheckable);
		Click(WND + "pnElms/ElmSlot1002");
		Assert.True(Toasted("不能吞噬品质更高的纹章"));
		Click(WND + "btnConfirm");
		Assert.True(Toasted("请至少选择一个纹章或者微粒进行吞噬！"));
		Click(WND + "pnElms/ElmSlot1003");
		Click(WND + "btnConfirm");
		Click("DlgElmEatPreview/btnCancel");
		// One frame so that the cancel takes effect before the check marks are looked at.
		Engine.Step();
		Assert.False(Slot("pnElms/ElmSlot1003").isCheckable);

		// the earth element eats the fire element alone
		Slot("pnElms/ElmSlot1002").SendMessage("OnDoubleClick");
		// The earth element may eat both the lower fire element and the particles.
		Assert.True(Slot("pnElms/ElmSlot1001").isCheckable && Slot("pnElms/ElmSlot1003").isCheckable);
		Click(WND + "pnElms/ElmSlot1001");
		Click(WND + "btnConfirm");
		Assert.Equal("吞噬者：[0090FF]大地纹章[-] Lv1\n吞噬1个纹章或微粒\n获得经验：[00FF00]10[-]", Text("DlgElmEatPreview/lbInfo"));
		Click("DlgElmEatPreview/btnOK");
		CMD_G_EatElm one = Sent(CMD_GAME.SUB_G_EAT_ELM).As<CMD_G_EatElm>();
		// The eater is the source and the eaten element the destination.
		Assert.Equal((1002, 1001), (one.iIdxSrc, one.iIdxDst));
		// One eaten element goes as a single eat, never as the several-at-once message.
		Assert.Null(Received(CMD_GAME.SUB_G_EAT_SOMEELM));
		Assert.Equal("吞噬成功！\n等级：1 → [00FF00]2[-]\n经验：0 → [00FF00]5[-]", Text("DlgElmEatResult/lbInfo"));
		Assert.Null(Icon("pnElms/ElmSlot1001"));
		// The player data holds the level 2 that the result dialog showed.
		Assert.Equal(2, PlayerData.MyData.GetData<CMD_G_ElmAttr>(PlayerData.ELMATTR, 23L).iLevel);
	}

	[Fact]
	public void EatingSeveralSendsTheCheckedOnes()
	{
		OpenWindow();
		Slot("pnElms/ElmSlot1002").SendMessage("OnDoubleClick");
		Click(WND + "pnElms/ElmSlot1001");
		Click(WND + "pnElms/ElmSlot1003");
		Click(WND + "btnConfirm");
		// 25 is 10 for the fire element plus 15 for the particles, the stack of three counting as
		// one.
		Assert.Equal("吞噬者：[0090FF]大地纹章[-] Lv1\n吞噬2个纹章或微粒\n获得经验：[00FF00]25[-]", Text("DlgElmEatPreview/lbInfo"));
		Click("DlgElmEatPreview/btnOK");
		CMD_G_EatSomeElm some = Sent(CMD_GAME.SUB_G_EAT_SOMEELM).As<CMD_G_EatSomeElm>();
		Assert.Equal(1002, some.iIdxSrc);
		// The destination array is padded with zeros; its non-zero entries are the checked slots
		// in order.
		Assert.Equal(new[] { 1001, 1003 }, some.arrayDst.Where(i => i != 0));
		// The doubled gain takes the eater from level 1 to 3.
		Assert.Equal("吞噬成功！\n[FFC001]暴击 x2！[-]\n等级：1 → [00FF00]3[-]\n经验：0 → [00FF00]5[-]", Text("DlgElmEatResult/lbInfo"));
		Assert.True(Icon("pnElms/ElmSlot1001") == null && Icon("pnElms/ElmSlot1003") == null);
	}

	[Fact]
	public void EatingAllLetsTheBestEatTheRestAndShowsFailures()
	{
		OpenWindow();
		// an element dropped on a lock slot shows there and is left out; dragged off, it is eaten again
		UICamera.Drag(GameObject.Find(WND + "pnElms/ElmSlot1001"), GameObject.Find(WND + "goLock/ItemSlot1"));
		// Dropping an element on a lock slot both shows it there and marks its bag slot locked.
		Assert.True(Icon("goLock/ItemSlot1") == "it_9001" && Slot("pnElms/ElmSlot1001").isLock);
		Click(WND + "goLock/ItemSlot1");
		// Clicking the lock slot opens no message box.
		Assert.Null(GameObject.Find("MessageBox"));
		Click(WND + "btnEatAll");
		// Only the particles' 15 remain once the fire element is locked.
		Assert.Equal("吞噬者：[0090FF]大地纹章[-] Lv1\n吞噬1个纹章或微粒\n获得经验：[00FF00]15[-]", Text("DlgElmEatPreview/lbInfo"));
		Click("DlgElmEatPreview/btnCancel");
		UICamera.Drag(GameObject.Find(WND + "goLock/ItemSlot1"), GameObject.Find(WND + "pnElms/ElmSlot1001"));
		Assert.True(Icon("goLock/ItemSlot1") == null && !Slot("pnElms/ElmSlot1001").isLock);
		Click(WND + "btnEatAll");
		Assert.Equal("吞噬者：[0090FF]大地纹章[-] Lv1\n吞噬2个纹章或微粒\n获得经验：[00FF00]25[-]", Text("DlgElmEatPreview/lbInfo"));
		Click("DlgElmEatPreview/btnCancel");
		// locked again (the README's run): eat all leaves it in its slot, locked and shown in the lock slot
		UICamera.Drag(GameObject.Find(WND + "pnElms/ElmSlot1001"), GameObject.Find(WND + "goLock/ItemSlot1"));
		Click(WND + "btnEatAll");
		Click("DlgElmEatPreview/btnOK");
		CMD_G_EatAllElm all = Sent(CMD_GAME.SUB_G_EAT_ALLELM).As<CMD_G_EatAllElm>();
		// The lock goes out as the bag slot index, 1001, beside the user 10001.
		Assert.Equal((10001u, 1001), (all.dwUserID, all.arrayLock[0]));
		Assert.True(RunUntil(() => Icon("pnElms/ElmSlot1003") == null));
		Assert.True(Icon("pnElms/ElmSlot1001") == "it_9001" && Slot("pnElms/ElmSlot1001").isLock && Icon("goLock/ItemSlot1") == "it_9001");
		// nothing left to eat; the server's failure code
		Click("DlgElmEatResult/btnOK");
		Click(WND + "btnEatAll");
		Assert.True(Toasted("没有可以吞噬的纹章或者微粒"));
		// The failure code pushed by the server alone raises its own toast.
		StandInServers.Game.Push((uint)CMD_GAME.MAIN_G_ELEMENT_POWER, (uint)CMD_GAME.SUB_G_EAT_ELM_FAIL,
			Converter.StructToBytes(new CMD_G_EatElmFail { enFail = ENUM_UseItemFail.EUI_ELM_NO_EAT }));
		Assert.True(Toasted("背包中没有可以键吞噬的纹章"));

		// a sort sends the whole bag: the lock stays on slot 1001, the lock slot shows the element now there
		Click(WND + "btnSort");
		// The lock follows the slot index and not the element, so the lock slot now shows whatever
		// sorted into 1001.
		Assert.True(RunUntil(() => Icon("goLock/ItemSlot1") == "it_9002"));
		Assert.True(Icon("pnElms/ElmSlot1001") == "it_9002" && Slot("pnElms/ElmSlot1001").isLock);
		// a whole bag without slot 1001: the lock slot is empty
		StandInServers.Game.Push((uint)CMD_GAME.MAIN_G_ELEMENT_POWER, (uint)CMD_GAME.SUB_G_ELMPOWER_INFO,
			Converter.StructToBytes(new CMD_G_ItemData { key = 22, iID = 9001, iCount = 1, iIndex = 1002 }));
		Assert.True(RunUntil(() => Icon("goLock/ItemSlot1") == null));
	}

	[Fact]
	public void EquippingOpeningSlotsAndUpgradingTheFlag()
	{
		OpenWindow();
		// an element dragged onto the lord's second flag slot is equipped there
		UICamera.Drag(GameObject.Find(WND + "pnElms/ElmSlot1002"), GameObject.Find(WND + "goSlots/FlagSlot2"));
		CMD_G_EquipElm equip = Sent(CMD_GAME.SUB_G_EQUIP_ELM).As<CMD_G_EquipElm>();
		// 65538 is 1 * 65536 + 2, matching type 1 and flag slot 2.
		Assert.Equal((1, 1002, 65538), (equip.iType, equip.iSlotFrom, equip.iSlotTo));
		Assert.True(RunUntil(() => Icon("goSlots/FlagSlot2") == "it_9002"));
		Assert.Null(Icon("pnElms/ElmSlot1002"));
		StandInServers.Game.Push((uint)CMD_GAME.MAIN_G_ELEMENT_POWER, (uint)CMD_GAME.SUB_G_EQUIP_ELM_FAIL,
			Converter.StructToBytes(new CMD_G_EquipElmFail { enFail = ENUM_UseItemFail.EUI_ELM_TYPE_CONFLICT }));
		Assert.True(Toasted("装备失败，不可装备同类型纹章"));

		// an unopened slot asks, then opens four for diamonds
		Click(WND + "pnElms/ElmSlot0");
		Click("MessageBox/btnOK");
		// Four more slots after the 8 open ones make the last one 1012.
		Assert.True(RunUntil(() => GameObject.Find(WND + "pnElms/ElmSlot1012") != null));
		Assert.Equal(30, TownMain.GetMasterInfo().iDiamond);
		Assert.Equal("30", GameObject.Find("MainUI/m_lbDiamond").GetComponent<UILabel>().text);

		// the flag: confirm, level 2 (four slots, +20%); a failure shows the server's reason
		Click(WND + "btnUpgrade");
		// Level 2 doubles both the slots (2 to 4) and the bonus (10% to 20%).
		Assert.Equal("升级战旗到2级\n纹章槽：2 → [00FF00]4[-]\n纹章加成：10% → [00FF00]20%[-]", Text("DlgBattleFlagUpgrade/lbInfo"));
		Click("DlgBattleFlagUpgrade/btnOK");
		Assert.Equal(1, Sent(CMD_GAME.SUB_G_BATTLE_FLAG_UPGRADE).As<CMD_G_BattleFlagUpgrade>().iType);
		Assert.True(Toasted("[00FF00]领主[-]的战旗等级提升到2级"));
		Assert.Equal("LV.2", Text(WND + "lbLevel"));
		StandInServers.Game.Push((uint)CMD_GAME.MAIN_G_ELEMENT_POWER, (uint)CMD_GAME.SUB_G_BATTLE_FLAG_UPGRADE_FAIL,
			Converter.StructToBytes(new CMD_G_BattleFlagUpgradeFail { enFail = ENUM_UseItemFail.EUI_BATTLE_FLAG_NO_ITEM }));
		Assert.True(Toasted("道具不足"));
	}
}
