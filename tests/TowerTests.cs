using System.Text;
using UnityEngine;
using Xunit;

// Jobs of the element tower, from the town's tower building: the area's checkpoints, open or locked by the one
// before, and a slot occupied as the game server answers.
public class TowerTests : GameTest
{
	static string Text(string path)
	{
		return WaitFor("TowerMainPanel/" + path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void CheckpointsOpenInTurnAndAnOccupiedSlotShowsItsTimes()
	{
		EnterTown();
		if (GameObject.Find(MasterWnd.strRoot) == null) { new GameObject(MasterWnd.strRoot); }
		TowerAreaData.Clear();
		BuildingFunctionPanel.ClickElemTower(0);
		Assert.Equal("第1区域  第1页", Text("lbArea"));
		Assert.Equal("> 火之据点  [FFC001]可挑战[-]\n  水之据点  [7F7F7F]未开启[-]\n  风之据点(BOSS)  [7F7F7F]未开启[-]\n", Text("lbCheckpoints"));
		Assert.Contains("槽1：无人占领\n槽2：无人占领\n槽3：[7F7F7F]未开放[-]\n", Text("lbDetail"));

		CMD_G_ElementFloorOccupySuc suc = new CMD_G_ElementFloorOccupySuc { iSlot = 0 };
		suc.slotInfo.userInfo.dwUser = 10001;
		suc.slotInfo.userInfo.cNickName = new byte[32];
		Encoding.UTF8.GetBytes("领主").CopyTo(suc.slotInfo.userInfo.cNickName, 0);
		suc.slotInfo.iLeftTime = 3600;
		suc.slotInfo.iHelpFriend = new uint[5];
		byte[] data = Converter.StructToBytes(suc);
		HandleGameNetMessage.HInstance.Dispatch(new CMD_Net_Mes { dwMainID = (uint)CMD_GAME.MAIN_G_ELEMENT_TOWER, dwSubID = (uint)CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_SUC, dwDataSize = (uint)data.Length, byteData = data });
		Engine.Step();
		Assert.Equal(1, TowerAreaData.iMyMaxCPID);
		Assert.Contains("  水之据点  [FFC001]可挑战[-]", Text("lbCheckpoints"));
		Assert.Contains("槽1：[00FF00]我[-]  剩余", Text("lbDetail"));
		Assert.Contains("槽3：无人占领", Text("lbDetail"));
	}
}
