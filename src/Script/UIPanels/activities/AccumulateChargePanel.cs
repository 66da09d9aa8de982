/// <summary>
/// 累计充值窗口: 活动更新时刷新 (ActivitiesNetMsg 调用 MasterWnd.UpdateDisplay&lt;AccumulateChargePanel&gt;)
/// </summary>
public class AccumulateChargePanel : MasterWnd
{
}
