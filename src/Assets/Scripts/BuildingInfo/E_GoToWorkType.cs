/// <summary>
/// 工人去工作的方式
/// </summary>
public enum E_GoToWorkType
{
	eNomal,			// 普通: 从城中走到建筑
}
