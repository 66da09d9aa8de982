/*
 * Shows one line per cached worship type from SacrificeData. The free count is added when one
 * exists for that type, and "暂无祭祀" is shown when nothing is cached; SacrificeData triggers the
 * redraws.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// 祭祀: 膜拜神像和人物的状态与剩余免费次数 (物品或祭祀数据变化时刷新)
/// </summary>
public class WndSacrificeSub : WndBase
{
	public UILabel lbInfo;

	void Start()
	{
		Init();
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		StringBuilder sb = new StringBuilder();
		foreach (CMD_G_WorshipStatusUpdate status in SacrificeData.m_SacrificeData.Values)
		{
			G_WorshipType type = new G_WorshipType();
			ScriptInfo.GetWorshipType(status.iType, ref type);
			sb.Append(Converter.Bytes2String(type.cName)).Append("祭祀");

			CMD_G_WorshipCountUpdate count;
			if (SacrificeData.m_DiamondData.TryGetValue(status.iType, out count))
			{
				sb.Append("  剩余免费次数：").Append(count.iCount);
			}
			sb.Append('\n');
		}
		lbInfo.text = sb.Length > 0 ? sb.ToString() : "暂无祭祀";
	}
}
