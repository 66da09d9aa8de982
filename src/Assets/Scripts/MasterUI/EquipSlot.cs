/// <summary>
/// 装备栏格子 (itemIndex 为装备位 11 ~ 16)
/// </summary>
public class EquipSlot : BagSlot
{
}
