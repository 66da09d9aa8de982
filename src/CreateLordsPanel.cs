using UnityEngine;

/// <summary>
/// 创建领主面板: 记下所选的名字与职业 (进入游戏前剧情里用)
/// </summary>
public class CreateLordsPanel : MonoBehaviour
{
	public static string RoleName = string.Empty;
	public static int RoleOccupation = (int)LordsProfession.FirePriest;
}
