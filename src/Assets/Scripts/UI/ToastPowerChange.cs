/// <summary>
/// 战斗力变化的提示
/// </summary>
public class ToastPowerChange
{
	public static int Current;			// 当前战斗力

	/// <summary>
	/// Records iNew as Current, then shows the signed difference in green or red; an unchanged
	/// value shows nothing.
	/// </summary>
	public static void Show(int iOld, int iNew)
	{
		Current = iNew;

		if (iNew > iOld)
		{
			ToastSingle.Show("战斗力 [00FF00]+" + (iNew - iOld) + "[-]");
		}
		else if (iNew < iOld)
		{
			ToastSingle.Show("战斗力 [FF0000]" + (iNew - iOld) + "[-]");
		}
	}
}
