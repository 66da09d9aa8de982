/*
 * Shows a scrollable preview of the items a dungeon can drop. Show keeps one instance in the
 * static mGo and destroys any previous one. It loads the prefab under the given parent or the
 * master window and fills it from an item dictionary. The goods-group overload instead resets the
 * list, reads the group and its weights, removes duplicate ids, and lists items with weight 100 or
 * more. Both overloads lay slots out in 2x2 blocks and enable dragging only when there are more
 * than four items.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropList : BaseWnd
{
    float mGridWidth = 86f;

    float mGridHeight = 114f;

    Dictionary<int, CMD_G_ItemData> m_DropItemData = new Dictionary<int, CMD_G_ItemData>();
    
    public UIPanel panelDropList;

    public GameObject mGoItem;

    List<int> itemID = new List<int>();

    public int mGoodsGrounpID;

    Vector3 mPanelPos;

    Vector4 mClipRange;

    public static GameObject mGo;
    static Item mItem = null;
	
	void Awake()
	{
		// Saved so the goods-group overload can restore the scroll position and clipping on each
		// rebuild.
		mPanelPos = transform.localPosition;
		mClipRange = panelDropList.clipRange;
	}
	
    void Start()
    {
    }

    void Update()
    {
    }

    public static void Show(Dictionary<int, G_ItemBase> itemDatas, GameObject parent = null)
    {
        if (mGo != null)
        {
            Destroy(mGo);
            mGo = null;
        }

        if (parent == null)
        {
            if (MasterWnd.Wnd != null)
            {
                parent = MasterWnd.Wnd.gameObject;
            }
            else
            {
                // With no parent and no master window nothing is shown, and the old list is
                // already gone.
                return;
            }
        }
		
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Duplicate/DropList", null, delegate(GameObject go)
		{
			go.transform.localPosition = new Vector3(0, 0, -10);
	        DropList thisWnd = go.GetComponent<DropList>();
	        thisWnd.DropItemInit(itemDatas);
	        mGo = go;
		});
    }

    //掉落物品，道具
    public void DropItemInit(Dictionary<int, G_ItemBase> itemDatas)
    {
        int itemCount = 0;

        GameObject goItem = mGoItem;
        foreach (KeyValuePair<int, G_ItemBase> itemData in itemDatas)
        {
            CMD_G_ItemData cmdItemData = new CMD_G_ItemData();
            cmdItemData.iID = itemData.Value.iID;
            cmdItemData.iIndex = itemData.Value.iTID;

            // Dictionary.Add throws on a repeated iID.
            m_DropItemData.Add(cmdItemData.iID, cmdItemData);//加载掉落物品，道具
            Slot<Item, CMD_G_ItemData>.Create<DropSlot>(goItem, cmdItemData, "DynamicPrefabs/Duplicate/DropSlot", delegate (MSlot itSlot)
            {
                G_ItemBase pItemBase = itemData.Value;
                itSlot.name = pItemBase.iID.ToString();
                // The callback reads the shared itemCount, so placement relies on it running
                // before the increment below. The column is (n/4)*2 + n%2 and the row is 1 when
                // n%4 > 1. Items 0 to 3 fill one 2x2 block; item 5 lands in column 3, row 0, at x
                // = -48 + 86*3 = 210.
                itSlot.transform.localPosition = new Vector3(-48 + mGridWidth * ((itemCount / 4) * 2 + (itemCount % 2)), 60 - mGridHeight * ((itemCount % 4) > 1 ? 1 : 0));
            });
            itemCount++;
        }

        UIDraggablePanel dragPanel = mGoItem.GetComponent<UIDraggablePanel>();
        // Up to four items, one 2x2 block, leave dragging off; a fifth turns it on.
        if (m_DropItemData.Count <= 4)
        {
            dragPanel.enabled = false;
        }
        else
        {
            dragPanel.enabled = true;
        }
    }

    //掉落物品，元素道具
    public void DropItemInit(int goodsGroupID,  float gridWidth = 89.0f, float gridHeight = 110.0f, bool isNeedName =true)
    {
        mGridWidth = gridWidth;
        mGridHeight = gridHeight;

        itemID.Clear();
        m_DropItemData.Clear();

        GlobalMethod.DestroyChildren(transform);

        panelDropList.transform.localPosition = mPanelPos;
        panelDropList.clipRange = mClipRange;

        G_GoodsGroup pGoodsGroup = new G_GoodsGroup();
        if (ScriptInfo.GetGoodsGroup(goodsGroupID, ref pGoodsGroup) <= 0)
        {
            return;
        }

        G_GoodsWeights pGoodsWeightData = new G_GoodsWeights();
        if (ScriptInfo.GetGoodsWeights(goodsGroupID, ref pGoodsWeightData) <= 0)
        {
            return;
        }

        // Deduplication compacts ids to the front and pads the tail with zero weights, which the
        // weight test below skips.
        DeleteSameValue(ref pGoodsGroup.iGoodsID, ref pGoodsWeightData.Weights);

        int itemCount = 0;
        GameObject goItem = gameObject;
        // Reads a fixed 16 positions from the group and weight arrays.
        for (int i = 0; i < 16; i ++)
        {
            G_ItemBase pItemProps = new G_ItemBase();
            int goodsID = pGoodsGroup.iGoodsID[i];
            if (ScriptInfo.GetItemBase(goodsID, ref pItemProps) == false)
            {
                continue;
            }

            // E.g. an item with weight 99 is skipped and one with 100 is shown.
            if (pGoodsWeightData.Weights[i] < 100)
            {
                continue;
            }

            CMD_G_ItemData cmdItemData = new CMD_G_ItemData();
            cmdItemData.iID = pItemProps.iID;
            cmdItemData.iIndex = pItemProps.iTID;
            m_DropItemData.Add(cmdItemData.iID, cmdItemData);
            Slot<Item, CMD_G_ItemData>.Create<DropSlot>(goItem, cmdItemData, "DynamicPrefabs/Duplicate/DropSlot", delegate (MSlot itSlot)
            {
                itSlot.name = pItemProps.iID.ToString();

                if (!isNeedName)
                    itSlot.transform.Find("Label").GetComponent<UILabel>().text = string.Empty;

                // Same block layout as above, without the -48, 60 offset.
                itSlot.transform.localPosition = new Vector3(mGridWidth * ((itemCount / 4) * 2 + (itemCount % 2)), -mGridHeight * ((itemCount % 4) > 1 ? 1 : 0));
            });
            itemCount++;
        }

        UIDraggablePanel pDraggablePanel = GetComponent<UIDraggablePanel>();
        if (m_DropItemData.Count <= 4)
        {
            pDraggablePanel.enabled = false;
        }
        else
        {
            pDraggablePanel.enabled = true;
        }
    }

    public static void ShowItemTip(object obj)
    {
    }

    void ItemClick(GameObject go)
    {
    }

    //删除相同的value
    void DeleteSameValue(ref int[] array, ref int[] weights)
    {
        // Keeps the first occurrence of each id with its weight, e.g. ids [7,3,7,5] with weights
        // [10,200,300,150] become [7,3,5,0] and [10,200,150,0]; both arrays keep their length.
        int[] arrTmp = new int[array.Length];
        int[] weightsTmp = new int[weights.Length];
        int arrTmpPos = 0;
        for (int i = 0; i < array.Length; i ++)
        {
            bool isSameValue = false;
            for(int j = 0; j < arrTmpPos; j ++)
            {
                if(array[i] == arrTmp[j])
                {
                    isSameValue = true;
                }
            }
            if(!isSameValue)
            {
                arrTmp[arrTmpPos] = array[i];
                weightsTmp[arrTmpPos] = weights[i];
                arrTmpPos++;
            }
        }
        array = arrTmp;
        weights = weightsTmp;
    }

    void DeleteChild(Transform parent)
    {
        if (parent == null)
        {
            return;
        }

        foreach (Transform item in parent)
        {
            Destroy(item.gameObject);
        }
    }
}
