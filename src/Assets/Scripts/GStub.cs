/*
 * Builds game data records from the given arguments. Equipment records also get random gems and at
 * most one random forge attribute.
 */
using System;
using System.Collections.Generic;

public class GStub
{
	public static bool bCommandMode = false;
	
	public static CMD_G_ItemData MakeItemData(uint key, int index, int id, int cnt)
	{
		return new CMD_G_ItemData()
		{
			key = key,
			iIndex = index,
			iID = id,
			iCount = cnt,
		};
	}
	
	public static CMD_G_EquipData MakeEquipData(uint key, int level, int slot)
	{
		CMD_G_EquipData data = new CMD_G_EquipData()
		{
			Gem = new int[6],
			Forge = new CMD_G_Forge[2],
			key = key,
			iLevel = level,
			nSlot = slot,
		};
		
		System.Random r = new System.Random();
	
		// Gem has six entries, so slot is expected to be 0 to 6. Each filled entry gets 11, 12 or
		// 13, and the rest stay 0.
		for (int i = 0; i < slot; ++i)
		{
			data.Gem[i] = 11+r.Next(3);
		}
		
		
		List<int> attr = new List<int>{18, 19, 20, 21, 14, 22, 23, 24, 25,};
	
		// r.Next(2) returns 0 or 1, so Forge[0] is either rolled or left at its default, and
		// Forge[1] is never rolled.
		int force = r.Next(2);
		for (int i = 0; i < force; ++i)
		{
			int next = r.Next(attr.Count);
			data.Forge[i].iAID = attr[next];
			// Rolls a value from 1 to 10. The five percentage attributes below divide it by 100,
			// so a roll of 7 becomes 0.07.
			data.Forge[i].fValue = (r.Next(10)+1)/1.0f;
			switch (data.Forge[i].iAID)
			{
			case (int)EM_Attr.EA_CritRate:
			case (int)EM_Attr.EA_CritDec:
			case (int)EM_Attr.EA_CritDmg:
			case (int)EM_Attr.EA_ParryRate:
			case (int)EM_Attr.EA_DmgReduce:
				data.Forge[i].fValue = data.Forge[i].fValue / 100.0f;
				break;
			}
			// Removing the chosen ID stops a later pass of the loop from picking it again.
			attr.Remove(data.Forge[i].iAID);
		}
		
		
		return data;
	}
	
	public static CMD_G_ArmyInfo MakeArmy(int id , int level)
	{
		return new CMD_G_ArmyInfo()
		{
			iArmyID = id,
			iArmyGrade = level,
		};
	}
}
