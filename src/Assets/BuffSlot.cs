/*
 * Shows one buff with its remaining time and effect text; the slot cannot be dragged. AddObj works
 * out how many seconds are left from the buff's end time. Update counts that down each frame and
 * shows it as hours, minutes and seconds. When the time runs out, the slot asks the open BuffList
 * window to remove it.
 */
using UnityEngine;

public class BuffSlot : BaseSlot
{
	public const string Prefab = "DynamicPrefabs/UIUnit/BuffSlot";
	public const float Width = 200.0f;
	public const float Height = 100.0f;

	public override string strObj
	{
		get { return "DynamicPrefabs/UIUnit/Buff"; }
	}

	private UILabel lbTime;
	private UILabel lbEffect;
	private UISprite spArrow;

	private float leftTime;

	void Awake()
	{
		this.lbTime = transform.Find ("lbTime").GetComponent<UILabel> ();
		this.lbEffect = transform.Find ("lbEffect").GetComponent<UILabel> ();
		this.spArrow = transform.Find ("spArrow").GetComponent<UISprite> ();
		// MoveToggle.None makes checkDraggable false, so dragging is off.
		this.MvToggle = MoveToggle.None;
	}

	void Update()
	{
		this.leftTime -= Time.deltaTime;

		if (this.leftTime > 0)
		{
			int i = (int)this.leftTime;
			// For example, 3725 seconds gives 3725/3600 = 1 hour, 125/60 = 2 minutes and 125%60 =
			// 5 seconds, shown as 01:02:05.
			string sTime = string.Format("{0:00}:{1:00}:{2:00}", i / 3600, i % 3600 / 60, i % 3600 % 60);

			lbTime.text = sTime;

			// The label turns red for the last minute.
			if (this.leftTime < 60)
			{
				lbTime.color = Color.red;
			}
		}
		else
		{
			// If the current window is not a BuffList, nothing removes the slot and Update keeps
			// running.
			var wnd = MasterWnd.Wnd as BuffList;
			if (wnd != null)
			{
				wnd.RemoveBuff(this);
			}
		}
	}

	public override BaseObj AddObj (System.ValueType data, GameObject parent)
	{
		var bo = base.AddObj(data, parent);

		var buff = this.Obj as Buff;
		// The buff's end time minus the current total seconds gives the seconds still left.
		this.leftTime = buff.Data.leftTime - GlobalMethod.CalcTotalSeconds (System.DateTime.Now);
		this.lbEffect.text =Converter.Bytes2String( Item.GetBase(buff.Data.iID).szDesc );
		
		// 判断Buff是否是负面效果
		var buffEx =new G_ItemBuff();
		ScriptInfo.GetItemBuff(buff.Data.iID, ref buffEx);
		// A negative value in the first attribute switches the arrow sprite.
		if (buffEx.Attr[0].fValue < 0)
		{
			this.spArrow.spriteName = "win_jiantou2";
		}

		return bo;
	}

}
