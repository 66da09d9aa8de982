using Servers;
using UnityEngine;
using Xunit;

// Jobs of the login area: the login screens, the platform and game servers, entering the game.
public class LoginTests : GameTest
{
	[Fact]
	public void AccountLoginAndServerChoiceEnterTheTown()
	{
		EnterTown();
		Frame login = StandInServers.Platform.Received[0];
		Assert.Equal("tester01", Converter.Bytes2String(login.As<CMD_PS_Login>().cUserAccount));
		Assert.Equal(ToolEncode.GetMd5("123456"), Converter.Bytes2String(login.As<CMD_PS_Login>().cUserPassWord));
		// the enter messages are in the player's data, and the town came through the loading scene
		Assert.Equal(10001u, PlayerData.MyData.UserID);
		CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(MY_DATA.MASTER);
		Assert.Equal("领主", Converter.Bytes2String(master.cNickName));
		Assert.Equal(1000, master.iGold);
		Assert.Equal(120, PlayerData.MyData.GetData<CMD_G_BattleStatusData>(MY_DATA.BATTLE_STATUS).iFightingPower);
		Assert.Equal("Town", Loading.NextLevelName);
		Assert.True(EnterGame.LoginSuc);
	}
}
