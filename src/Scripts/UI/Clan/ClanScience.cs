/*
 * Science entry that shows a bless and the player's level for it and, on click, opens ClanDlgBless
 * under Unit.goTemp with the stored ID.
 */
using UnityEngine;

/// <summary>
/// 战队科技页的科技条目, 点击打开科技详情
/// </summary>
public class ClanScience : Unit
{
	public static Vector2 Size = new Vector2(130, 130);

	public BlessEntry bless;
	public UILabel lbLevel;

	int mData;
	public int Data
	{
		get { return mData; }
	}

	public void Init(int blessID)
	{
		mData = blessID;
		bless.Init(blessID);

		NumberScience science = PlayerData.MyData.GetData<NumberScience>(PlayerData.Key.SCIENCE_LIST, blessID);
		lbLevel.text = "Lv." + science.iScienceGrade;
	}

	void OnClick()
	{
		ClanDlgBless.Show(Unit.goTemp, mData);
	}
}
