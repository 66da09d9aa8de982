/*
 * Pops a short-lived text effect for a successful enchant. Create instantiates it under parent,
 * and AddChild first sends Ready with the enchant data, which fills the label. The callback then
 * moves the effect forward to z -20 and destroys it after 1.5 s.
 */
using UnityEngine;

/// <summary>
/// 附魔成功的提示特效: 显示神与新的等级, 片刻后消失
/// </summary>
public class MasterEnchantSuc : MonoBehaviour
{
	public UILabel lbText;

	public static void Create(GameObject parent, CMD_G_EnchantData enchant)
	{
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIEffects/MasterEnchantSuc", enchant, delegate(GameObject go)
		{
			if (go != null)
			{
				go.transform.localPosition = new Vector3(0, 0, -20);
				Destroy(go, 1.5f);
			}
		});
	}

	void Ready(object param)
	{
		CMD_G_EnchantData enchant = (CMD_G_EnchantData)param;
		string strGod;
		GWord.dictEnchantType.TryGetValue(enchant.iBID, out strGod);
		// The grade is shown from 1, as in the enchant list.
		lbText.text = "附魔成功！" + strGod + " Lv" + (enchant.iGrade + 1);
	}
}
