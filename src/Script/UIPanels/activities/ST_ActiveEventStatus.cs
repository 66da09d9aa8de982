namespace C2_GameMsg
{
	/// <summary>
	/// 活动奖励状态 (CMD_G_ActiveEventRewardUpdate.iActiveStatus)
	/// </summary>
	public class ST_ActiveEventStatus
	{
		public const int ACTIVE_STATUS_REWARDED = 2;		//已领取
	}
}
