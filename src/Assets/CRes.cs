/*
 * Resource icon with a count, built from a G_Resource. Init maps the resource id to a sprite name
 * through dictIconName, sizes the icon and formats the count. The two ToolTip methods open a
 * ResourceTip placed next to this icon or next to a given object.
 */
using System.Collections.Generic;
using UnityEngine;

public class CRes : Obj<G_Resource>
{
	/// <summary>
	/// The keys are not continuous. An id missing from the table leaves both the icon and the count
	/// unchanged.
	/// </summary>
	public static readonly Dictionary<int, string> dictIconName = new Dictionary<int, string> {
		{0, "icon_xiaolian"},
		{1, "icon_jinbi"},
		{2, "icon_zuanshi"},
		{3, "icon_gongren1"},
		{4, "icon_shiwu"},
		{6, "icon_qianneng"},
		{10, "txt_exp"},
		{11, "icon_shengwang"},
        {5, "icon_tili"},
        {43, "icon_zhanduigerengongxian"},
        {44, "icon_shiwu"},
        {45, "icon_zhanhun"},
    };
	public UISprite spIcon;
	private UILabel label;
	
	public int Count
	{
		get { return this.mData.iCount; }
	}
	
	/// <summary>
	/// Finds the first UILabel among the children when first asked, then reuses it.
	/// </summary>
	public UILabel lbCnt
	{
		get
		{
			if (!this.label)
			{
				this.label = this.GetComponentInChildren<UILabel>();
			}
			return this.label;
		}
	}
	
	public override void Init(G_Resource data)
	{
		base.Init(data);

        string sIcon;
        if(dictIconName.TryGetValue(mData.iID, out sIcon))
        {
            spIcon.spriteName = sIcon;
            GlobalMethod.AdjustIconSize (spIcon, 59, 59, false);
		    lbCnt.text = GlobalMethod.FormatValue(mData.iCount);
        }
	}
	
	public void ToolTip(GameObject parent = null)
	{
		if (parent == null)
		{
			// Without a parent, the tip goes into the shared goTemp container.
			parent = goTemp;
		}

		ResourceTip.Show(parent, this, (go) =>
		{
			BaseTip.AdjustPosition(go.transform, transform);
		});
	}

	public static void ToolTip(GameObject parent, GameObject go, int type, int val)
	{
		ResourceTip.Show(parent, type, val, (GameObject g) => 
		                 {
			BaseTip.AdjustPosition(g.transform, go.transform);
		});
	}
}
