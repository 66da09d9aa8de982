/*
 * Keeps the current battle report in static fields. Each Set entry point stores both sides' units
 * and the action list, precomputes the winner, and sets battle flags on BattleMain. HasData
 * becomes true once any report is stored, even an empty one. ClearData resets everything when the
 * player leaves battle. The byte overload reads the body as left units, then right units, then
 * action records.
 */
using UnityEngine;

/// <summary>
/// 服务器发来的战斗数据 (战报): 左右两方的单位, 每一步行动
/// 消息体: 左方 CMD_G_MonsterInfo, 右方 CMD_G_MonsterInfo, 然后是 CMD_G_FightingSave 数组
/// </summary>
public class BattleMultiplayer
{
	public static CMD_G_MonsterInfo m_LeftUnits;
	public static CMD_G_MonsterInfo m_RightUnits;
	public static CMD_G_FightingSave[] m_FightData = null;
	//组队副本的奖励 (原始消息体)
	public static byte[] m_TeamReward = null;

	public static bool HasData
	{
		get { return m_FightData != null; }
	}

	//副本战斗
	public static void SetDuplicatePVE(CMD_Net_Mes nm)
	{
		SetFightData(nm.byteData);
		BattleMain.m_bMultiplayerBattle = false;
	}

	//组队副本战斗
	public static void SetTeamPVE(CMD_Net_Mes nm)
	{
		SetFightData(nm.byteData);
		BattleMain.m_BattleType = BattleMain.BattleType.TeamPVE;
		BattleMain.m_bMultiplayerBattle = true;
	}

	//组队副本奖励
	public static void SetTeamReward(CMD_Net_Mes nm)
	{
		m_TeamReward = nm.byteData;
	}

	//战队BOSS战斗
	public static void SetTeamBossPVE(CMD_Net_Mes nm)
	{
		SetFightData(nm.byteData);
		BattleMain.m_BattleType = BattleMain.BattleType.TeamBossPVE;
		BattleMain.m_bMultiplayerBattle = true;
	}

	//世界BOSS战斗
	public static void SetWorldBossPVE(CMD_Net_Mes nm)
	{
		SetFightData(nm.byteData);
		BattleMain.m_BattleType = BattleMain.BattleType.WorldBossPVE;
		BattleMain.m_bMultiplayerBattle = false;
	}

	//战报 (也可来自本地战斗脚本)
	public static void SetFightData(CMD_G_MonsterInfo left, CMD_G_MonsterInfo right, CMD_G_FightingSave[] fight)
	{
		m_LeftUnits = left;
		m_RightUnits = right;
		// A null action list becomes an empty one, so HasData is true and CalcWinner can iterate
		// it.
		m_FightData = fight == null ? new CMD_G_FightingSave[0] : fight;
		BattleMain.m_iFinalWinner = CalcWinner();
	}

	static void SetFightData(byte[] data)
	{
		if (data == null)
		{
			Debug.LogError("战斗数据为空");
			data = new byte[0];
		}
		// The two unit blocks are read in this order before the action records.
		CMD_G_MonsterInfo left = Converter.Unpack<CMD_G_MonsterInfo>(ref data);
		CMD_G_MonsterInfo right = Converter.Unpack<CMD_G_MonsterInfo>(ref data);
		SetFightData(left, right, Converter.Bytes2Structs<CMD_G_FightingSave>(data, 0));
	}

	//按战报扣血, 看哪一方全部倒下: 返回胜方 (BattleMain.WINNER_*)
	static int CalcWinner()
	{
		// Indices 0–4 hold the left side and 5–9 the right side; report target positions 1–10 map
		// to index pos - 1.
		int[] hp = new int[10];
		for (int i = 0; i < 5; i++)
		{
			hp[i] = UnitHp(m_LeftUnits, i);
			hp[i + 5] = UnitHp(m_RightUnits, i);
		}
		foreach (CMD_G_FightingSave save in m_FightData)
		{
			for (int j = 0; save.cbTarget != null && j < save.cbTarget.Length; j++)
			{
				int pos = save.cbTarget[j];
				if (pos >= 1 && pos <= 10 && save.iReduceHP != null)
				{
					// For example, target 7 hit for 300 lowers hp[6], the right side's second
					// unit; targets outside 1–10 are skipped.
					hp[pos - 1] -= save.iReduceHP[j];
				}
			}
		}
		bool leftAlive = false;
		bool rightAlive = false;
		for (int i = 0; i < 5; i++)
		{
			leftAlive |= hp[i] > 0;
			rightAlive |= hp[i + 5] > 0;
		}
		// If both sides are alive, or both are down, the result is WINNER_NONE.
		if (leftAlive && !rightAlive)
			return BattleMain.WINNER_LEFT;
		if (!leftAlive && rightAlive)
			return BattleMain.WINNER_RIGHT;
		return BattleMain.WINNER_NONE;
	}

	static int UnitHp(CMD_G_MonsterInfo units, int i)
	{
		// An empty slot (ID 0) or a missing array counts as 0 HP, which means already down.
		if (units.iMonsterID == null || units.iMaxHP == null || units.iMonsterID[i] == 0)
			return 0;
		return units.iMaxHP[i];
	}

	//回城: 清掉战斗数据
	public static void ClearData()
	{
		m_LeftUnits = new CMD_G_MonsterInfo();
		m_RightUnits = new CMD_G_MonsterInfo();
		m_FightData = null;
		m_TeamReward = null;
		BattleMain.m_bMultiplayerBattle = false;
		BattleMain.m_TotalHp = 0;
		BattleMain.m_CurHp = 0;
	}
}
