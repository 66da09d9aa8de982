/// <summary>
/// VIP 特权类型
/// </summary>
public enum E_VIP_Define
{
	VIP_PRIVILEGE_ROLE = 1,				//角色属性加成
	VIP_PRIVILEGE_TURNTABLE = 2,		//转盘次数
}
