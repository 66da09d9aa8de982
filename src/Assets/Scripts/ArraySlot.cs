/*
 * Maps formation positions 1 to 5 to their display names, from left to right.
 */
using System.Collections.Generic;

/// <summary>
/// 阵位
/// </summary>
public class ArraySlot
{
	public static readonly Dictionary<int, string> ArrayIndexMap = new Dictionary<int, string>()
	{
		{1, "左翼"}, {2, "左前"}, {3, "中军"}, {4, "右前"}, {5, "右翼"},
	};
}
