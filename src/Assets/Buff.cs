/*
 * Buff icon object whose value is a CMD_G_BuffData; Init uses the buff id to look up the item base
 * record, which gives the icon sprite and the quality border.
 */
using UnityEngine;

public class Buff : BaseObj
{
	public Buff () {}

	public G_ItemBuff Base
	{
		get 
		{
			G_ItemBuff s = new G_ItemBuff ();
			ScriptInfo.GetItemBuff(Data.iID, ref s);
			return s; 
		}
	}
	
	public CMD_G_BuffData Data
	{
		// Gives a default struct when no value has been set yet.
		get { return Val != null ? (CMD_G_BuffData)Val : default(CMD_G_BuffData); }
	}

	public override void Init(System.ValueType data)
	{
		base.Init(data);

		var baseD = new G_ItemBase ();
		ScriptInfo.GetItemBase (this.Data.iID, ref baseD);	

		UISprite icon = cachedTransform.Find ("Icon").GetComponent<UISprite>();
		icon.spriteName = Converter.RealTrim (ref baseD.szIcon);	
		icon.MakePixelPerfect ();
		
		UISprite border = cachedTransform.Find ("Border").GetComponent<UISprite>();		
		// iQuality is used directly as an index into ItemQualityBorder.
		border.spriteName = Item.ItemQualityBorder[baseD.iQuality];
	}
}
