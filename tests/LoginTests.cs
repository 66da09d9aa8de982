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
		Assert.Equal(10001u, PlayerInfo.m_dwGameID);
		Assert.True(EnterGame.LoginSuc);
	}
}
