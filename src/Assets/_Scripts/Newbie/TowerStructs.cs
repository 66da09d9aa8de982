/// <summary>
/// 属性类型与数值 (幻境属性奖励的累计)
/// </summary>
public struct TypeValueItem
{
	public int								iType;					//属性类型
	public float							fValue;					//数值
}
