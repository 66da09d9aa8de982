/*
 * Bag or equipment slot that holds an Item, shows its tooltip on click, and turns a drop on
 * another slot into a move request to the server.
 */
using UnityEngine;

/// <summary>
/// 背包格子: 放一个道具 (Item), 拖到另一个格子时请求移动
/// </summary>
public class BagSlot : BaseSlot
{
	public static GameObject aniGO;		// 格子上的提示特效

	public int itemIndex;				// 背包位置 (装备栏 11 ~ 16, 包裹 101 ~)

	public override string strObj
	{
		get { return "DynamicPrefabs/UIUnit/Item"; }
	}

	public new Item Obj
	{
		get { return base.Obj as Item; }
	}

	protected virtual void Awake()
	{
		this.dragObj = GetComponent<UIDragObject>();
		if (this.dragObj == null)
		{
			// Added at runtime when the prefab lacks one, so every slot can be dragged.
			this.dragObj = gameObject.AddComponent<UIDragObject>();
		}
	}

	protected override void OnClick()
	{
		base.OnClick();

		if (bActivate && this.Obj != null)
		{
			this.Obj.ToolTip(goTemp != null ? goTemp : gameObject, cachedTransform, true);
		}
	}

	public override BaseObj PutObj(BaseObj ico, GameObject parent = null, UITweener.OnFinished onTweenEnd = null)
	{
		// 空的: 清空格子
		if (ico == null)
		{
			this.RemoveObj(parent);
			return null;
		}

		return base.PutObj(ico, parent, onTweenEnd);
	}

	protected override void ReleaseItem(BaseObj obj, Collider col)
	{
		// 先放回原处, 移动成功后 (SUB_G_MOVE_ITEM_SUC) 再交换
		base.ReleaseItem(obj, col);

		BagSlot dst = col != null ? col.GetComponent<BagSlot>() : null;
		Item item = obj as Item;
		// No request is sent for a drop on itself, on a non-slot, or on an inactive slot, or when
		// the dragged object is not an Item.
		if (dst != null && dst != this && dst.bActivate && item != null)
		{
			MasterMessage.Send("SendMoveItem", new int[] { this.itemIndex, dst.itemIndex });
		}
	}
}
