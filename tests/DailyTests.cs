using System.Linq;
using UnityEngine;
using Xunit;

// Jobs of the daily area: daily events, sign-in, guide prompts, story and tasks, from the town.
public class DailyTests : GameTest
{
	static void Push(CMD_GAME main, CMD_GAME sub, object st)
	{
		Servers.StandInServers.Game.Push((uint)main, (uint)sub, Converter.StructToBytes(st));
	}

	static bool Toasted(string text)
	{
		return RunUntil(() => Object.FindObjectsOfType(typeof(Toast)).Any(t => ((Toast)t).lbText.text == text), 900);
	}

	[Fact]
	public void DailyEventsUpdateThePlayerAndShowTheirToasts()
	{
		EnterTown();
		Push(CMD_GAME.MAIN_G_DAILY_EVENT, CMD_GAME.SUB_G_DAILY_QUEST_INFO, new CMD_G_DailyQuest { iQuestID = 2, iCurrent = 2, iFinish = 2 });
		Push(CMD_GAME.MAIN_G_DAILY_EVENT, CMD_GAME.SUB_G_DAILY_QUEST_FINISH, new CMD_G_DailyQuestFinish { iActive = 60 });
		Push(CMD_GAME.MAIN_G_DAILY_EVENT, CMD_GAME.SUB_G_ACTIVE_UPGRADE_SUC, new CMD_G_LevelUpgradeSuc { iLevel = 3, iXp = 60 });
		Assert.True(Toasted("活跃度达到 [00FF00]3[-] 级"));
		Assert.Equal(2, PlayerData.MyData.GetData<CMD_G_DailyQuestData>(PlayerData.DAILY, 2).iCurrent);
		CMD_G_ActiveData active = PlayerData.MyData.GetData<CMD_G_ActiveData>(PlayerData.ACTIVE);
		Assert.Equal(3, active.iLevel);
		Assert.Equal(60, active.iActive);

		Push(CMD_GAME.MAIN_G_DAILY_EVENT, CMD_GAME.SUB_G_SIGN_REWARD_SUC, new CMD_G_SignRewardSuc { iGold = 1500, iDiamond = 60, nSigned = 1 });
		Assert.True(RunUntil(() => TownMain.GetMasterInfo().iGold == 1500));
		Assert.Equal(1, PlayerData.MyData.GetData<CMD_G_DailyLogin>(PlayerData.SIGNIN).bReward);
		Assert.Equal(60, TownMain.GetMasterInfo().iDiamond);
	}

	[Fact]
	public void RewardFailuresShowTheirMessage()
	{
		EnterTown();
		Push(CMD_GAME.MAIN_G_DAILY_EVENT, CMD_GAME.SUB_G_SIGN_REWARD_FAIL, new CMD_G_SignRewardFail { enFail = ENUM_SignRewardFail.ESR_EXPIRED });
		Assert.True(Toasted("过期无法领取"));
		Push(CMD_GAME.MAIN_G_DAILY_EVENT, CMD_GAME.SUB_G_DAILY_REWARD_FAIL, new CMD_G_ActiveRewardFail { enFail = ENUM_ActiveRewardFail.EAR_NO_LEVEL });
		Assert.True(Toasted("活跃度等级不够"));
	}
}
