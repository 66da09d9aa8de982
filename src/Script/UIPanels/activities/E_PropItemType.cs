/// <summary>
/// 资源类型 (与 CRes.dictIconName, GWord.dictResType 的键一致)
/// </summary>
public enum E_PropItemType
{
	eGold = 1,				//金币
	eDiamond = 2,			//钻石
	eWorker = 3,			//工人
	eFood = 4,				//食物
	eStamina = 5,			//体力
	ePotential = 6,			//潜能
	eXp = 10,				//经验
	ePrestige = 11,			//声望
	eRankXp = 12,			//军衔经验
}
