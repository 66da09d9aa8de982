/*
 * Lists PVP opponents, one "name LV grade" line each, with the trailing newline trimmed.
 */
using UnityEngine;
using System.Text;

/// <summary>
/// 竞技场窗口: 列出对手
/// </summary>
public class WndPvp : MasterWnd
{
	public UILabel m_lbList;

	public void SetPvpInfo(PVPUserInfo[] info)
	{
		StringBuilder sb = new StringBuilder();
		foreach (PVPUserInfo user in info)
		{
			sb.Append(Converter.Bytes2String(user.cUserName)).Append(" LV").Append(user.iGrade).Append('\n');
		}
		m_lbList.text = sb.ToString().TrimEnd('\n');
	}
}
