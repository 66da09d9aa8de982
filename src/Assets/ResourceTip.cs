/*
 * Shows one resource tip with a name and a formatted amount, closing every other tip first.
 */
using UnityEngine;

/// <summary>
/// 资源提示框: 资源的名字与数量
/// </summary>
public class ResourceTip : BaseTip
{
	public const string Prefab = "DynamicPrefabs/UIUnit/ResourceTip";

	public static void Show(GameObject parent, CRes res, AssetBundleLoader.DelegateAdded onShown)
	{
		Show(parent, res.Data.iID, res.Count, onShown);
	}

	public static void Show(GameObject parent, int type, int val, AssetBundleLoader.DelegateAdded onShown)
	{
		Hide(null);

		AssetBundleLoader.AddChild(parent, Prefab, null, delegate(GameObject go)
		{
			if (go == null)
			{
				return;
			}

			string strName;
			// Types missing from the resource-name dictionary are shown as item IDs with their
			// quality color.
			if (!GWord.dictResType.TryGetValue(type, out strName))
			{
				strName = Item.ColorName(type);
			}
			go.GetComponent<ResourceTip>().lbText.text = strName + " " + GlobalMethod.FormatValue(val);

			if (onShown != null)
			{
				onShown(go);
			}
		});
	}
}
