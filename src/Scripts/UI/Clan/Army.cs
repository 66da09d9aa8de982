/*
 * Shows one army avatar: white when the army is the master's own occupation or is in the player's
 * ARMY data, grey otherwise, with the icon atlas loaded by army ID.
 */
using UnityEngine;

/// <summary>
/// 兵种头像 (领主或兵种); 拥有的兵种为白色, 未拥有的为灰色
/// </summary>
public class Army : Obj<CMD_G_ArmyInfo>
{
	public UISprite spIcon;

	public override void Init(CMD_G_ArmyInfo data)
	{
		base.Init(data);

		bool bOwn = data.iArmyID == TownMain.GetMasterInfo().iOccupation
			|| PlayerData.MyData.hasData(PlayerData.ARMY, data.iArmyID);
		spIcon.color = bOwn ? Color.white : Color.grey;

		AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + data.iArmyID, spIcon, (atlas, sp) =>
		{
			sp.MakePixelPerfect();
		});
	}
}
