/*
 * Groups the items of a goods group by type and fills up to two type buttons, slots 2 and 3 of
 * mGoItemType, in the priority order of mItemType: types 1, 5, 0, then the catch-all
 * typeOtherValue. Clicking a button parses its name back to a type and opens DropList with that
 * type's items. Slots left unused are hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropType : MonoBehaviour
{
    //物品类型按钮
    public GameObject[] mGoItemType;


    //物品类型和显示名称 映射表
    Dictionary<int, System.Collections.Generic.Dictionary<int, G_ItemBase>> mItemData = new Dictionary<int, System.Collections.Generic.Dictionary<int, G_ItemBase>>();
    /// <summary>
    /// This order sets button priority; only the first two types present get a button.
    /// </summary>
    List<int> mItemType = new List<int>() { 1, 5, 0, typeOtherValue };
    static readonly Dictionary<int, string> mItemTypeIcon = new Dictionary<int, string>() { 
        {0, "gd_377"},
        {1, "gd_376"}, 
        {5, "gd_209"}, 
		{9, "gd_411"},
		{10, "gd_418"},
        {11, "gd_381"},
        {typeOtherValue, "gd_231"},
    };
    Dictionary<int, string> mItemTypeName = new Dictionary<int, string>() { 
        {0, "材料"},
		{1, "图纸"}, 
		{5, "宝石"},		
        {9, "元素纹章"},
        {10, "元素微粒"},
        {11, "元素精华"},
        {typeOtherValue, "其他"},
    };
    /// <summary>
    /// Catch-all type key, used in the list and both tables above.
    /// </summary>
    const int typeOtherValue = 3333;

    void Start()
    {
    }

    void Update()
    {
    }

    public static string GetTypeIcon(int iType)
    {
        string szType = null;
        // Unknown types fall back to the catch-all icon.
        if (!mItemTypeIcon.TryGetValue(iType, out szType))
        {
            szType = mItemTypeIcon[typeOtherValue];
        }
        return szType;
    }

    public void DropTypeInit(int goodsGroupID, bool isNeedName = true)
    {
        int validCount = 0;
        mItemData.Clear();
        G_GoodsGroup pGoodsGroup = new G_GoodsGroup();
        if (ScriptInfo.GetGoodsGroup(goodsGroupID, ref pGoodsGroup) > 0)
        {
            G_GoodsWeights pGoodsWeightData = new G_GoodsWeights();
            if (ScriptInfo.GetGoodsWeights(goodsGroupID, ref pGoodsWeightData) > 0)
            {
                // Unlike DropList there is no weight filter, so every item whose base data loads
                // is grouped.
                DeleteSameValue(ref pGoodsGroup.iGoodsID, ref pGoodsWeightData.Weights);

                for (int i = 0; i < 16; i++)
                {
                    int goodsID = pGoodsGroup.iGoodsID[i];
                    G_ItemBase pItemProps = new G_ItemBase();

                    //判断物品信息
                    if (ScriptInfo.GetItemBase(goodsID, ref pItemProps))
                    {
                        // Add below throws if two goods share an iID.
                        int propsType = GetPropsType(pItemProps.iTID);

                        if (mItemData.ContainsKey(propsType))
                        {
                            mItemData[propsType].Add(pItemProps.iID, pItemProps);
                        }
                        else
                        {
                            Dictionary<int, G_ItemBase> dic = new System.Collections.Generic.Dictionary<int, G_ItemBase>();
                            dic.Add(pItemProps.iID, pItemProps);
                            mItemData.Add(propsType, dic);
                        }
                    }
                }

                foreach (int type in mItemType)
                {
                    if (mItemData.ContainsKey(type))
                    {
                        // Slots 0 and 1 are left alone; types go into slots 2 and 3.
                        mGoItemType[2 + validCount].SetActive(true);
                        mGoItemType[2 + validCount].gameObject.name = type.ToString();
                        UILabel label = mGoItemType[2 + validCount].transform.GetComponentInChildren<UILabel>();
                        if (label != null)
                        {
                            label.text = mItemTypeName[type];
                        }

                        Transform iconTrans = mGoItemType[2 + validCount].transform.FindChild("Item/Icon");
                        if (iconTrans != null)
                        {
                            iconTrans.GetComponent<UISprite>().spriteName = mItemTypeIcon[type];
                        }

                        GlobalMethod.RegistObjectMessage(mGoItemType[2 + validCount], gameObject, "DropItemList", UIButtonMessage.Trigger.OnClick);
                        validCount++;
                        if (validCount >= 2)
                        {
                            break;
                        }
                    }
                }
            }
        }

        //多余的物品类型不显示
        for (int i = 2 + validCount; i < 4; i++)
        {
            mGoItemType[i].SetActive(false);
        }
    }

    void DropItemList(GameObject go)
    {
        int type;
        // A name that fails to parse gives 0.
        int.TryParse(go.name, out type);
        switch(type)
        {
            // Types equal to these two quality values open nothing. Buttons are registered only
            // for types present in mItemData at init, so the lookup below finds them.
            case (int)EItemQuality.ITEMQUALITY_EQUIP:
			case (int)EItemQuality.ITEMQUALITY_ELE_EQUIP:
                return;
            default:
                DropList.Show(mItemData[type], null);
                return;
        }
    }

    int GetPropsType(int tID)
    {
        // E.g. tID 5 gives 5, while 9, 10 or 11 give typeOtherValue, although those have their own
        // icon and name.
        if (mItemType.Contains(tID) && tID != typeOtherValue)
        {
            return tID;
        }
        return typeOtherValue;
    }

    /// <summary>
    /// Same first-occurrence compaction as in DropList.
    /// </summary>
    void DeleteSameValue(ref int[] array, ref int[] weights)
    {
        int[] arrTmp = new int[array.Length];
        int[] weightsTmp = new int[weights.Length];
        int arrTmpPos = 0;
        for (int i = 0; i < array.Length; i++)
        {
            bool isSameValue = false;
            for (int j = 0; j < arrTmpPos; j++)
            {
                if (array[i] == arrTmp[j])
                {
                    isSameValue = true;
                }
            }
            if (!isSameValue)
            {
                arrTmp[arrTmpPos] = array[i];
                weightsTmp[arrTmpPos] = weights[i];
                arrTmpPos++;
            }
        }
        array = arrTmp;
        weights = weightsTmp;
    }
}
