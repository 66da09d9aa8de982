using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 游戏公告: 进入游戏时服务器发来的公告(登录时为平台的宣传语)
/// </summary>
public class GameAnnouncementPanel : MasterWnd
{
	const string WIN_PATH = "GameAnnouncementPanel";

	public UILabel m_lbContent;

	void Start()
	{
		m_lbContent.text = Content();
	}

	/// <summary>
	/// bAuto: 自动弹出时,没有公告就不打开
	/// </summary>
	public static void Create(bool bAuto)
	{
		if (bAuto && Content() == string.Empty)
		{
			return;
		}
		MasterWnd.CreateNew(WIN_PATH, null, null);
	}

	static string Content()
	{
		if (PlayerData.GlobalData == null)
		{
			return PlatformServer.strBroadInfo;
		}
		SortedDictionary<long, string> dictNotice = new SortedDictionary<long, string>();
		foreach (KeyValuePair<long, System.ValueType> pair in PlayerData.GlobalData.GetDict((int)GLOBAL_DATA.DEFAULT_NOTICE))
		{
			dictNotice[pair.Key] = Converter.Bytes2String(((CMD_G_Announcement)pair.Value).cContent);
		}
		StringBuilder sb = new StringBuilder();
		foreach (string strNotice in dictNotice.Values)
		{
			sb.Append(strNotice).Append('\n');
		}
		return sb.ToString().TrimEnd('\n');
	}
}
