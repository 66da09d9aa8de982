/// <summary>
/// 建筑主状态的常用值
/// </summary>
public static class SBuildingMainState
{
	// 没有进行中的事 (空闲)
	public const BuildingMainState None = BuildingMainState.eFree;
}
