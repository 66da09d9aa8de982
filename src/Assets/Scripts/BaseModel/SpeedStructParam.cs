/// <summary>
/// 加速面板 (ProductSpeed, UpgradeSpeedPanel) 的参数, 由 SendMessage("InitBaseInfo") 传入
/// </summary>
public class SpeedStructParam
{
}
