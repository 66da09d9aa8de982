/// <summary>
/// 道具类别 (G_ItemBase.iTID), 任务引导按它找道具
/// </summary>
public enum enumELEMENTPOS
{
	ELEMENTPOS_MIN_COMPOSE_NO_COUNT	= 1,	//合成图纸
	ELEMENTPOS_ITEMBAG				= 4,	//包裹中的装备
}
