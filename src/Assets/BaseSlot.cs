/*
 * Slot component that holds one pooled BaseObj child and lets the user drag it out, copy it or
 * drop it elsewhere. Press, long-press and drag events decide when the held object is moved into
 * the goTemp container, and releasing passes the dragged object to ReleaseItem, which by default
 * puts it back. AddObj reuses or spawns the child, initialises it with a value, points the
 * UIDragObject at it, and records it as Obj only when it sits directly under this slot. PutObj and
 * MoveObj build on AddObj and tween the result into place.
 */
using UnityEngine;

public abstract class BaseSlot : Unit
{
	public enum DragType
	{
		Move,
		Copy,
	}

	public enum MoveToggle
	{
		None,
		OnStartDrag,
		OnLongpressed,
	}

	/// <summary>
	/// Set only by AddObj; it becomes null when AddObj places the object under some other parent,
	/// such as goTemp.
	/// </summary>
	private BaseObj obj;

	public BaseObj Obj
	{
		get { return this.obj; }
	}

	public const float Width = 0.0f;
	public const float Height = 0.0f;

    protected const float tweenDuration = 0.1f;

    protected const float tweenScale = 1.2f;

	protected DragType dragT;

	public DragType dragType
	{
		get { return this.dragT; }
	}

	public abstract string strObj
	{
		get;
	}

	public float TweenDuration = 0.1f;

	protected MoveToggle mvToggle = MoveToggle.OnStartDrag;

	public MoveToggle MvToggle
	{
		get { return this.mvToggle; }
		set { this.mvToggle = value; }
	}

    protected UIDragObject dragObj;

    /// <summary>
    /// True once the drag target has been reparented away from this slot, for example into goTemp
    /// by startDragging.
    /// </summary>
    private bool isDragging
	{
		get
		{
			return (this.dragObj && this.dragObj.target && this.dragObj.target.parent != cachedTransform);
		}
	}

	public bool bActivate = true;

	/// <summary>
	/// Every condition must hold: the slot is active, it has a drag component, its object is still
	/// parented here, and dragging is not switched off with MoveToggle.None.
	/// </summary>
	public bool checkDraggable()
	{
		return (bActivate && this.dragObj && this.Obj && this.Obj.cachedTransform.parent == cachedTransform && this.MvToggle != MoveToggle.None);
	}

	protected Vector3 ObjPosition = Vector3.zero;

    protected virtual void OnPress(bool pressed)
    {
		if (!pressed)
		{
			if (isDragging)
			{
				// A long-press drag made the drag visual visible by setting its scale to one, so
				// on release it is hidden again with a zero scale.
				if (this.MvToggle != MoveToggle.OnStartDrag)
				{
					this.dragObj.scale = Vector3.zero;
				}
	
				// The dragged object and the collider that the UI camera last hit go to
				// ReleaseItem, so an override can use the collider to choose where the object
				// lands.
				this.ReleaseItem(this.dragObj.target.GetComponent<BaseObj>(), UICamera.lastHit.collider);
					
                // Turns back on the panel scroll and switch components that OnLongpress turned
                // off.
                var dragPanel = this.gameObject.GetComponent<UIDragPanelContents>();
                if (dragPanel != null)
                {
                    dragPanel.enabled = true;
                }
                var switchPanel = this.GetComponent<UISwitchPanelContants>();
                if (switchPanel != null)
                {
                    switchPanel.enabled = true;
                }
            }
			else
			{
				if (this.dragObj)
				{
					this.dragObj.enabled = true;
				}
			}
		}
		else
		{
			if (this.isDragging)
			{
				this.dragObj.enabled = false;
			}
		}
    }

	private void startDragging()
	{
		// Acts only while goTemp has no object, so a second drag does nothing while one is already
		// out. Move hands the held object to PutObj, which destroys it after copying; Copy spawns
		// a new object from the same value and leaves the original in the slot.
		if (goTemp != null && goTemp.GetComponentInChildren<BaseObj>() == null)
		{
			if (this.dragType == DragType.Move)
			{
				this.PutObj(this.Obj, goTemp);
			}
			else
			{
				this.AddObj(this.Obj.Val, goTemp);
			}
		}
	}

    #region Drag

    protected virtual void OnDrag(Vector2 delta)
    {
		if (checkDraggable())
		{
			BaseTip.Hide();

			// With OnStartDrag the first drag movement starts the drag. With OnLongpressed the
			// object is pinned at ObjPosition until a long-press has moved it out.
			if (this.MvToggle == MoveToggle.OnStartDrag)
			{
				this.startDragging();
			}
			else if (this.MvToggle == MoveToggle.OnLongpressed)
			{
				if (this.dragObj.target)
				{
					this.dragObj.target.localPosition = this.ObjPosition;
				}
			}
		}
    }

    #endregion

    protected virtual void OnClick()
	{
		if (bActivate)
		{
			this.Toggle(true);
		}
	}

    protected virtual void OnLongpress()
	{
		if (this.checkDraggable())
		{
			startDragging();

            var dragPanel = this.GetComponent<UIDragPanelContents>();
            if (dragPanel != null)
            {
                dragPanel.enabled = false;
            }
            var switchPanel = this.GetComponent<UISwitchPanelContants>();
            if (switchPanel != null)
            {
                switchPanel.enabled = false;
            }

			// A scale of one makes the drag visual visible; OnPress sets it back to zero on
			// release.
			this.dragObj.scale = Vector3.one;
		}
	}

    /// <summary>
    /// By default the released object goes back into this slot.
    /// </summary>
    protected virtual void ReleaseItem(BaseObj obj, Collider col)
	{
		this.PutObj(obj);
	}

	#region Data-Object

	public virtual BaseObj AddObj(System.ValueType data, GameObject parent = null)
	{
		if (parent == null)
		{
			parent = this.gameObject;
		}

		// An object already under the parent is reused and given the new value instead of being
		// spawned again.
		var bo = parent.GetComponentInChildren<BaseObj>();
		if (!bo)
		{
			var go = ObjectPoolManager.AddChild(parent, AssetBundleLoader.GetPrefab(strObj));
			bo = go.GetComponent<BaseObj>();
		}

		bo.Init(data);

		if (this.dragObj)
		{
			this.dragObj.target = bo.cachedTransform;
		}

		// Under this slot the object sits at ObjPosition and becomes Obj. Anywhere else it is
		// placed at the last hit point with its local z set to 0, and its x and y scale are
		// multiplied by tweenScale, for example 1 becomes 1.2. Obj is then cleared.
		if (bo.cachedTransform.parent == this.cachedTransform)
		{
			bo.cachedTransform.localPosition = this.ObjPosition;
			this.obj = bo;
		}
		else
		{
			bo.cachedTransform.position = UICamera.lastHit.point;
			bo.cachedTransform.localPosition = new Vector3(bo.cachedTransform.localPosition.x, bo.cachedTransform.localPosition.y, 0);

            Vector3 v3 = bo.cachedTransform.localScale;
            v3.x *= tweenScale;
            v3.y *= tweenScale;
			bo.cachedTransform.localScale = v3;

			this.obj = null;
		}

		return bo;
	}

    #region Put item

    public virtual BaseObj PutObj(BaseObj ico, GameObject parent = null, UITweener.OnFinished onTweenEnd = null)
	{
		if (parent == null)
		{
			parent = this.gameObject;
		}

		// The value is moved into a new or reused object and the source ico is destroyed
		// afterwards. When the target is this slot, the new object starts at ico's scale and world
		// position, then tweens to scale one and to ObjPosition.
		var bi = this.AddObj(ico.Val, parent);
		if (parent == this.gameObject)
		{
			bi.cachedTransform.localScale = ico.cachedTransform.localScale;
			TweenScale.Begin(bi.gameObject, this.TweenDuration, Vector2.one);
			bi.cachedTransform.position = ico.cachedTransform.position;
			TweenPosition ts = TweenPosition.Begin(bi.gameObject, this.TweenDuration, this.ObjPosition);
			ts.method = UITweener.Method.EaseOut;
			ts.onFinished = onTweenEnd;
            // Resetting to the default means a TweenDuration set by a caller applies only to this
            // one call.
            TweenDuration = tweenDuration;
		}

		ico.DestroyPooled();

		return bi;
	}

	/// <summary>
	/// Spawns a temporary object in goTemp at bo's position, keeping the temporary object's own z,
	/// gives it the move value and tweens it into this slot. bo keeps the keep value. Nothing
	/// happens when bo is null.
	/// </summary>
	public void MoveObj(BaseObj bo, System.ValueType move, System.ValueType keep, UITweener.OnFinished onTweenEnd = null)
	{
		if (bo)
		{
			var goTemp = ObjectPoolManager.AddChild(BaseSlot.goTemp, AssetBundleLoader.GetPrefab(this.strObj));
			var boTemp = goTemp.GetComponent<BaseObj>();
			Vector3 pos = bo.cachedTransform.position;
			pos.z = boTemp.cachedTransform.position.z;
			boTemp.cachedTransform.position = pos;
			boTemp.Init(move);
			this.PutObj(boTemp, null, onTweenEnd);
			bo.Init(keep);
		}
	}

	public virtual void RemoveObj(GameObject parent = null)
	{
		if (parent == null)
		{
			parent = this.gameObject;
		}

		BaseObj bo = null;
		// For this slot itself the tracked Obj is used instead of a child search.
		if (parent == this.gameObject)
		{
			bo = this.Obj;
		}
		else
		{
			bo = parent.GetComponentInChildren<BaseObj>();
		}

		if (bo != null)
		{
			ObjectPoolManager.DestroyPooled(bo.gameObject);
		}
	}

	#endregion

	#endregion

	#region Create

	/// <summary>
	/// Removes the held object first, releases the pressed toggle if this unit is the pressed one,
	/// and then returns the slot itself to the pool.
	/// </summary>
	public void DestroyPooled()
	{
		this.RemoveObj();

		if (GetPressed == this)
		{
			this.Toggle(false);
		}

        ObjectPoolManager.DestroyPooled(this.gameObject);
    }

	/// <summary>
	/// Returns null when spawning fails or the spawned object has no BaseSlot; Create below does
	/// the same with NGUITools.AddChild and no pool.
	/// </summary>
	public static BaseSlot CreatePooled(GameObject parent, GameObject child)
	{
		var go = ObjectPoolManager.AddChild(parent, child);
		BaseSlot unit = null;

		if (go)
		{
			unit = go.GetComponent<BaseSlot>();
		}

		return unit;
	}
	
	public static BaseSlot CreatePooled(GameObject parent, GameObject child, System.ValueType data)
	{
		var unit = CreatePooled(parent, child);
		if (unit)
		{
			unit.AddObj(data);
		}
		return unit;
	}
	
	public static BaseSlot Create(GameObject parent, GameObject child)
	{
		var go = NGUITools.AddChild(parent, child);
		BaseSlot bs = null;

		if (go)
		{
			bs = go.GetComponent<BaseSlot>();
		}

		return bs;
	}
	
	public static BaseSlot Create(GameObject parent, GameObject child, System.ValueType data)
	{
		var bs = Create(parent, child);
		if (bs)
		{
			bs.AddObj(data);
		}
		return bs;
	}

	#endregion

}
