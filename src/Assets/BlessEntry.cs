/*
 * Shows a team bless by id. Init looks up the bless record and, depending on its addition type,
 * either loads the icon from the item atlas by picture name or swaps in a building atlas, then
 * sets the name label.
 */
using UnityEngine;

public class BlessEntry : Obj<int>
{
	public const float Width = 100.0f;

	public UISprite spIcon;
	public UILabel lbName;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    public override void Init(int data)
    {
		base.Init(data);

		var bless = new G_FightTeamBless();
		// A zero return means no record was found, so the atlas and name are cleared and a reused
		// entry shows no stale data.
		if (FightTeamStructs.G_GetFightTeamBless(data, ref bless) != 0)
		{
			// With any other addition type the icon is left as it was.
			if (bless.iAdditionType == 2)
			{
				AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem", this.spIcon, (atlas, sp) =>
				        {
						sp.spriteName = Converter.Bytes2String(bless.cPicName);
			});
			}
			else if (bless.iAdditionType == 1)
			{
				BuildingDataInfo.GetBuildingAtalas(bless.iAdditionObj, (atlas) =>
				                                   {
					var a = atlas as UIAtlas;
					this.spIcon.atlas = a;
				}, -1);
			}

			this.lbName.text = Converter.Bytes2String(bless.cName);
		}
		else
		{
			this.spIcon.atlas = null;
			this.lbName.text = string.Empty;
		}
	}


}
