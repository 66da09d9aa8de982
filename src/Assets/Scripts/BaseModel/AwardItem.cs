/*
 * Spawns floating reward labels above a building, one for each non-zero reward kind. The order is
 * gold, food, xp, civilization, then the two props. Each label is loaded asynchronously under the
 * city panel, tweened upward, and destroyed when its tween finishes.
 */
using UnityEngine;

/// <summary>
/// 建筑收获时从建筑上飘起的奖励 (图标加数量), 飘完自行销毁
/// </summary>
public class AwardItem : MonoBehaviour
{
	public UISprite m_spIcon;
	public UILabel m_lbNum;

	const float m_fFlyTime = 1.5f;
	const float m_fFlyHeight = 100;
	const float m_fSpace = 60;

	public static void CreateManyAwardItems(Vector3 position, AwardItemsInfo info)
	{
		int iIndex = 0;
		if (info.iGold > 0)
		{
			Create(position, iIndex++, CRes.dictIconName[(int)ScriptDefine.ResType.RES_GOLD], "+" + info.iGold);
		}
		if (info.iFood > 0)
		{
			Create(position, iIndex++, CRes.dictIconName[(int)ScriptDefine.ResType.RES_FOOD], "+" + info.iFood);
		}
		if (info.iXp > 0)
		{
			Create(position, iIndex++, CRes.dictIconName[(int)ScriptDefine.ResType.RES_GRADE], "+" + info.iXp);
		}
		if (info.iCivi > 0)
		{
			Create(position, iIndex++, string.Empty, "文明+" + info.iCivi);
		}
		if (info.iProp1 > 0)
		{
			// A prop count below 1 is shown as 1.
			Create(position, iIndex++, string.Empty, Item.ColorName(info.iProp1) + "x" + Mathf.Max(info.iPropNum1, 1));
		}
		if (info.iProp2 > 0)
		{
			Create(position, iIndex++, string.Empty, Item.ColorName(info.iProp2) + "x" + Mathf.Max(info.iPropNum2, 1));
		}
	}

	static void Create(Vector3 position, int iIndex, string strIcon, string strNum)
	{
		GameObject parent = GameObject.Find("PanelGame/City");
		if (parent == null)
		{
			return;
		}
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Building/AwardItem", null, delegate(GameObject go)
		{
			AwardItem item = go.GetComponent<AwardItem>();
			// An empty icon name hides the icon; civilization and prop rewards use this.
			item.m_spIcon.gameObject.SetActive(strIcon != string.Empty);
			item.m_spIcon.spriteName = strIcon;
			item.m_lbNum.text = strNum;

			// 多个奖励依次错开, 向上飘起
			Vector3 from = new Vector3(position.x, position.y + iIndex * m_fSpace / 2, -20);
			go.transform.localPosition = from;
			TweenPosition tween = TweenPosition.Begin(go, m_fFlyTime + iIndex * 0.2f, from + new Vector3(0, m_fFlyHeight, 0));
			tween.onFinished = delegate(UITweener tw)
			{
				Destroy(tw.gameObject);
			};
		});
	}
}
