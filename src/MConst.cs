/// <summary>
/// 数据常量: PtrID 是 PlayerData 中各类数据的存放位置 (同 PlayerData 的常量)
/// </summary>
public class MConst
{
	public enum PtrID : long
	{
		UserBase				= PlayerData.BASE,			//领主基本信息 CMD_G_MasterData
		Ex_Army_L				= PlayerData.ARMY,			//兵种列表
		DailyStat				= PlayerData.SIGNIN,		//签到 CMD_G_DailyLogin
		ActiveReward			= PlayerData.ACTIVE,		//活跃度 CMD_G_ActiveData
		DailyQuest				= PlayerData.DAILY,			//日常任务 CMD_G_DailyQuestData
		ShopBlack				= PlayerData.BlackShop,		//黑市
		BattleFlag				= PlayerData.FLAG,			//战旗
		EquippedElmnt_S			= PlayerData.ELM,			//装备的元素
		ElementData_L			= PlayerData.ELMATTR,		//元素属性
		Personality_Shopping	= PlayerData.PersonalShop,	//个人购买记录
		ShopNormal				= PlayerData.G_SHOP,		//商店 (全局)
		ShopMall				= PlayerData.G_MALL,		//商城 (全局)
	}
}
