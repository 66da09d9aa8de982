/// <summary>
/// 奖励格子: 显示一个奖励道具, 不能拖动
/// </summary>
public class RewardSlot : BaseSlot
{
	public override string strObj
	{
		get { return "DynamicPrefabs/UIUnit/Item"; }
	}

	void Awake()
	{
		this.MvToggle = MoveToggle.None;
	}
}
