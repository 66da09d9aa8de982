/// <summary>
/// 缺少的条件(资源、天赋、建筑、道具、等级、兵种),取值与服务器的数据同步类型一致
/// </summary>
public class GuideLack
{
	public enum ELackType
	{
		ELT_RES = 0,						//资源
		ELT_TALENT = 1,						//天赋
		ELT_BUILD = 2,						//建筑等级
		ELT_ITEM = 3,						//道具
		ELT_GRADE = 4,						//等级(1:领主 2:战队)
		ELT_ARMY = 5,						//兵种等级
	}
}
