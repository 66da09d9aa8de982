using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

// Jobs of the pet area, from the town against the sample game server: the pets the server sends on entering, shown in
// the cave (a click on the cave building), and the requests of the cave's buttons with the server's answers.
public class PetTests : GameTest
{
	static string Pets()
	{
		// Waits for the cave panel, so it also serves as the wait after opening the cave.
		return WaitFor("PetCavePanel/lbPets").GetComponent<UILabel>().text;
	}

	// A message the game server sends on its own
	static void Push<T>(CMD_GAME sub, T st)
	{
		// Every push goes under MAIN_G_PET_EVENT_CITY.
		StandInServers.Game.Push((uint)CMD_GAME.MAIN_G_PET_EVENT_CITY, (uint)sub, Converter.StructToBytes(st));
	}

	static void OpenCave()
	{
		EnterTown();
		Click("/PanelGame/City/BuildingList/10Dongxue");
	}

	[Fact]
	public void EnteringFillsThePetsAndTheCaveShowsThem()
	{
		OpenCave();
		Assert.Equal(2, PetMain.petData.Count);
		string text = Pets();
		Assert.Contains("> 鲁胡狗 Lv2  经验100", text);
		Assert.Contains("火鸟 Lv3  经验40", text);
		// On entering, the fighting pet is index 2.
		Assert.Equal(PetMain.petData[2], PetMain.GetFightPet());
	}

	[Fact]
	public void FeedWashTrainSpeedFightRestAndReleaseAreAnsweredByTheServer()
	{
		OpenCave();
		// Waits for the panel before the first click.
		Pets();
		Click("PetCavePanel/btnFeed");
		Assert.True(RunUntil(() => Pets().Contains("鲁胡狗 Lv2  经验120  饱食度80")), Pets());
		Assert.Equal(450, TownMain.GetMasterInfo().iFood);
		Click("PetCavePanel/btnWash");
		Assert.True(RunUntil(() => Pets().Contains("饱食度80  品质2")), Pets());
		Click("PetCavePanel/btnTrain");
		Assert.True(RunUntil(() => Pets().Contains("品质2  训练中 ")), Pets());
		Assert.Equal(400, TownMain.GetMasterInfo().iFood);
		// the server asks for the diamonds that the speed-up costs; confirmed, the speed-up is sent
		Push(CMD_GAME.SUB_G_PET_TRAIN_SEEPD_DAIMOD, new CMD_G_PetTrainSpeedDiamod { iIndex = 1, iNeedDiamod = 10 });
		Assert.Equal("消耗钻石:10", WaitFor("MessageBox/lbContent").GetComponent<UILabel>().text);
		Click("MessageBox/btnOK");
		Assert.True(RunUntil(() => Pets().Contains("> 鲁胡狗 Lv3  经验0  饱食度80  品质2\n")), Pets());
		Assert.Equal(40, TownMain.GetMasterInfo().iDiamond);
		// The fight button toggles: pet 1 first, then no pet.
		Click("PetCavePanel/btnFight");
		Assert.True(RunUntil(() => PetMain.GetFightPet() == PetMain.petData[1]), Pets());
		Click("PetCavePanel/btnFight");
		Assert.True(RunUntil(() => PetMain.GetFightPet() == null), Pets());
		Click("PetCavePanel/btnRelease");
		// Release asks first.
		Click("MessageBox/btnOK");
		Assert.True(RunUntil(() => !PetMain.petData.ContainsKey(1)), Pets());
		// Releasing pays 100 gold on top of the 1000 held on entering.
		Assert.Equal(1100, TownMain.GetMasterInfo().iGold);
	}

	[Fact]
	public void RenameWithACardAndHatchAnEgg()
	{
		OpenCave();
		// Pets held out of the cave's room.
		Assert.StartsWith("宠物 2/4", Pets());
		Type("PetCavePanel/inputName", "小白");
		Click("PetCavePanel/btnRename");
		Assert.True(RunUntil(() => Pets().Contains("> 小白 Lv2")), Pets());

		Click("/PanelGame/City/BuildingList/11Xunlongchang");
		Click("PanelUI 1 Window/BuildingFunctionPanel/m_btList/20");
		Assert.Contains("宠物蛋", WaitFor("PetHatchPanel/lbEggs").GetComponent<UILabel>().text);
		Click("PetHatchPanel/btnHatch");
		Assert.True(RunUntil(() => PetMain.GetBorningPet() != null));
		// The hatched egg becomes index 3.
		Assert.Equal(3, PetMain.GetBorningPet().iIndex);
		// Hatching costs 100 of the 1000 gold held on entering.
		Assert.Equal(900, TownMain.GetMasterInfo().iGold);
		Assert.True(RunUntil(() => GameObject.Find("PetHatchPanel/lbEggs").GetComponent<UILabel>().text.Contains("孵化中")));
		// hatched: the server's word ends the hatching
		Push(CMD_GAME.SUB_G_PET_BORN_OVER, new CMD_G_PetBornOver { iIndex = 3 });
		Assert.True(RunUntil(() => PetMain.GetBorningPet() == null));
	}
}
