/*
 * Fixed dialog that writes the clan science help text into its label before base.Start runs.
 */
using UnityEngine;

/// <summary>
/// 战队科技说明
/// </summary>
public class ClanDlgDescription : BaseDlg
{
	const string DESCRIPTION =
		"战队科技说明\n" +
		"1. 战队科技使用个人战队贡献值升级。\n" +
		"2. 捐献粮食、战魂或钻石可以获得战队贡献值。\n" +
		"3. 科技等级不能超过战队等级，战队升级后可继续提升科技。\n" +
		"4. 离开战队后，科技效果失效。";

	public UILabel lbDesc;

	protected override void Start()
	{
		lbDesc.text = DESCRIPTION;
		base.Start();
	}

	public static void Show(GameObject parent)
	{
		Open(parent, "ClanDlgDescription");
	}
}
