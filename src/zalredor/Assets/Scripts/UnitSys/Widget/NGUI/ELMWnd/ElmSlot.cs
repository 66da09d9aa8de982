/*
 * An emblem slot that ties drag, click and double-click to the power window's eat, lock and equip
 * requests. A static focus slot is the eater in eat mode, and checkable slots then toggle their
 * check on click. A locked slot shows a mark and a copy in one of the window's goLock slots.
 * UpdateMark refreshes those copies from the player's emblem dictionary whenever any slot's marks
 * change. A drag either locks, unlocks, or sends an equip request and returns the item to its
 * slot.
 */
using UnityEngine;

/// <summary>
/// 纹章槽: 背包 (编号 1001 起) 和战旗上 (编号 1~6) 的纹章格子。
/// 拖到另一个槽上就是装备/卸下, 双击进入吞噬模式 (以此纹章吞噬勾选的纹章)。
/// </summary>
public class ElmSlot : ItemSlot
{
	/// <summary>
	/// At most one slot is the eater: Focus clears the previous one, and OnDestroy clears it if it
	/// is this slot.
	/// </summary>
	static ElmSlot ms_focus = null;

	public UISprite check;				// 吞噬模式下的勾选框
	public UISprite spLock;				// 锁定标记

	public int elmIndex = 0;			// 槽位编号 (0 为未开启的槽)

	bool m_bCheckable = false;
	bool m_bChecked = false;
	bool m_bLock = false;

	/// <summary>吞噬模式下作为吞噬者的槽</summary>
	public static ElmSlot FocusSlot
	{
		get { return ms_focus; }
	}

	/// <summary>窗口 goLock 下的四格锁定槽之一</summary>
	bool isLockSlot
	{
		get
		{
			ElmWndPower wnd = MasterWnd.GetInstance<ElmWndPower>();
			// A lock slot is recognised only by having goLock as its parent.
			return wnd != null && wnd.goLock.transform == cachedTransform.parent;
		}
	}

	public bool IsEmpty
	{
		get { return Obj == null; }
	}

	/// <summary>吞噬模式下可以被吞噬 (显示勾选框)</summary>
	public bool isCheckable
	{
		get { return m_bCheckable; }
		set
		{
			m_bCheckable = value;
			if (!value)
			{
				// Turning checkability off also clears the check, so an uncheckable slot is never
				// checked.
				m_bChecked = false;
			}
			UpdateMark();
		}
	}

	public bool isChecked
	{
		get { return m_bChecked; }
		set
		{
			// Checking an uncheckable slot leaves it unchecked.
			m_bChecked = value && m_bCheckable;
			UpdateMark();
		}
	}

	/// <summary>锁定的纹章不参与一键吞噬</summary>
	public bool isLock
	{
		get { return m_bLock; }
		set
		{
			m_bLock = value;
			UpdateMark();
		}
	}

	void UpdateMark()
	{
		check.gameObject.SetActive(m_bCheckable);
		check.spriteName = m_bChecked ? "win_gou" : "win_gouxuan";
		// The lock mark shows only while the slot holds an item.
		spLock.gameObject.SetActive(m_bLock && Obj != null);

		// 锁定槽显示它所锁的背包槽现在的纹章 (整理等整包刷新之后), 背包槽空了就空着
		ElmWndPower wnd = MasterWnd.GetInstance<ElmWndPower>();
		if (wnd == null)
		{
			return;
		}
		// Every lock slot is refreshed here. It keeps its item only while that index still exists
		// in the dictionary, taking the current data at that index.
		foreach (ElmSlot slot in wnd.goLock.GetComponentsInChildren<ElmSlot>())
		{
			System.ValueType value;
			if (slot.Obj != null && PlayerData.MyData.GetDict((int)CMD_GAME.SUB_G_ELM).TryGetValue(slot.Obj.Data.iIndex, out value))
			{
				slot.AddObj((CMD_G_ItemData)value);
			}
			else
			{
				slot.RemoveObj();
			}
		}
	}

	void Awake()
	{
		// 纹章可以拖到别的槽上
		dragObj = GetComponent<UIDragObject>();
		if (dragObj == null)
		{
			dragObj = gameObject.AddComponent<UIDragObject>();
		}
	}

	void Start()
	{
		UpdateMark();
	}

	public override void Enable(bool bEnable)
	{
		base.Enable(bEnable);
		// bActivate mirrors Enable; double-click and drops onto this slot check it.
		bActivate = bEnable;
	}

	/// <summary>设为吞噬者</summary>
	public void Focus()
	{
		UnFocus();
		ms_focus = this;
		// The eater itself cannot be checked as a target.
		isCheckable = false;
		Toggle(true);
	}

	public static void UnFocus()
	{
		if (ms_focus != null)
		{
			ms_focus.Toggle(false);
		}
		ms_focus = null;
	}

	protected override void OnDestroy()
	{
		if (ms_focus == this)
		{
			ms_focus = null;
		}
		base.OnDestroy();
	}

	protected override void OnClick()
	{
		// Index 0 asks whether to open the slots; lock slots are exempt whatever their index.
		if (elmIndex == 0 && !isLockSlot)
		{
			// 未开启的纹章槽: 询问是否开启
			MessageBox.Show(MessageBox.MB.CONFIRM, "开启纹章槽\0是否花费钻石开启4个纹章槽？", gameObject, "OnOpenSlots");
			return;
		}

		// While checkable, a click only toggles the check.
		if (m_bCheckable)
		{
			isChecked = !isChecked;
			return;
		}

		// The base click runs only outside eat mode, but the item tip shows either way.
		if (ms_focus == null)
		{
			base.OnClick();
		}

		if (Obj != null)
		{
			MasterWnd.ShowItemTip<ElmWndPower>(Obj);
		}
	}

	void OnOpenSlots()
	{
		ElmPowerEventSender.Sender.SendIncElmSlot();
	}

	void OnDoubleClick()
	{
		ElmWndPower wnd = MasterWnd.GetInstance<ElmWndPower>();
		// A double-click starts eat mode only on an active slot with an item, and only while no
		// eater is set.
		if (wnd != null && Obj != null && ms_focus == null && bActivate)
		{
			wnd.EnterEatMode(Obj);
		}
	}

	/// <summary>
	/// 拖到另一个纹章槽: 装备到战旗, 从战旗卸下或在背包里换位置
	/// </summary>
	protected override void ReleaseItem(Item obj, Collider col)
	{
		ElmSlot other = col == null ? null : col.GetComponent<ElmSlot>();
		ElmWndPower wnd = MasterWnd.GetInstance<ElmWndPower>();
		// Dragging out of a lock slot onto anything but itself unlocks the bag slot with that
		// index and discards the copy.
		if (isLockSlot && other != this)
		{
			// 从锁定槽拿下: 解锁
			wnd.GetSlotByIndex(obj.Data.iIndex).isLock = false;
			obj.DestroyPooled();
			return;
		}

		// Only an unlocked bag slot (index above 1000), outside eat mode, may drop onto an empty
		// lock slot; the item returns home and the slot becomes locked.
		if (other != null && other.isLockSlot && other.IsEmpty && elmIndex > 1000 && !isLock && ms_focus == null)
		{
			// 拖到空的锁定槽: 纹章也显示在那里, 放回后锁定
			other.AddObj(obj.Data);
			base.ReleaseItem(obj, col);
			// Set after the copy is added, so the UpdateMark this triggers finds the copy and
			// refreshes it.
			isLock = true;
			return;
		}

		// Any drop that is not onto another active, open slot outside eat mode just returns the
		// item.
		if (wnd == null || other == null || other == this || !other.bActivate || other.elmIndex == 0 || ms_focus != null)
		{
			base.ReleaseItem(obj, col);
			return;
		}

		int iType = wnd.getFlagType();
		CMD_G_EquipElm st = new CMD_G_EquipElm();
		st.iType = iType;
		st.iSlotFrom = obj.Data.iIndex;
		// The target index is encoded with the flag type; the source is the item's own index.
		st.iSlotTo = ElmWndPower.EncodeElmIndex(iType, other.elmIndex);
		ElmPowerEventSender.Sender.SendEquipElement(st);

		// 等服务器的结果再刷新, 先放回原位
		base.ReleaseItem(obj, col);
	}
}
