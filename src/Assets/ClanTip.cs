/*
 * Tip popup for a fight team: Show loads the prefab under a parent, and once it loads, Init fills
 * the labels from a CMD_G_FightTeamInfo.
 */
using UnityEngine;

/// <summary>
/// 战队信息提示
/// </summary>
public class ClanTip : BaseTip
{
	public const string PATH = "DynamicPrefabs/UIUnit/ClanTip";

	public UILabel lbName;
	public UILabel lbLeader;
	public UILabel lbGrade;
	public UILabel lbMember;
	public UILabel lbPower;
	public UILabel lbRank;

	void Start()
	{
	}

	void Update()
	{
	}

	void Init(CMD_G_FightTeamInfo data)
	{
		// The team's capacity comes from the upgrade table row for its grade.
		G_FightTeamUpgrade info = FightTeamStructs.GetFightTeamUpgrade(data.iGrade);

		lbName.text = Converter.Bytes2String(data.cFightTeamName);
		// The first entry of cMember is shown as the leader; colour tags wrap both the caption and
		// the value.
		lbLeader.text = "[692A00]队长：[-][0E7300]" + Converter.Bytes2String(data.cMember[0].cName) + "[-]";
		lbGrade.text = "[692A00]等级：[-][0E7300]" + data.iGrade + "[-]";
		lbMember.text = "[692A00]人数：[-][0E7300]" + data.iCount + "/" + info.iPeopleNum + "[-]";
		lbPower.text = "[692A00]战斗力：[-][0E7300]" + data.iFightingPower + "[-]";
		lbRank.text = "[692A00]排名：[-][0E7300]" + data.iTop + "[-]";
	}

	public static void Show(GameObject parent, ref CMD_G_FightTeamInfo data)
	{
		// A ref parameter cannot be captured by the callback, so it is copied first.
		CMD_G_FightTeamInfo info = data;
		AssetBundleLoader.AddChild(parent, PATH, null, delegate(GameObject go)
		{
			if (go)
			{
				go.transform.localPosition = new Vector3(0, 0, -20);
				go.GetComponent<ClanTip>().Init(info);
			}
		});
	}
}
