/*
 * Item slot for the drop list. It turns off move toggling and joins the parent's draggable panel
 * so that dragging a slot scrolls the list. It clears the count label, shows the coloured item
 * name, and passes its Item to DropList.ShowItemTip on click.
 */
using UnityEngine;

public class DropSlot : ItemSlot
{
    public const int Width = 220;
    public const int Height = 130;

	void Awake()
	{		
		MvToggle = MoveToggle.None;
		// Needs the parent to carry a UIDraggablePanel, as the DropList containers do.
		GetComponent<UIDragPanelContents>().draggablePanel = transform.parent.GetComponent<UIDraggablePanel>();
	}
	
    // Use this for initialization
    void Start()
    {
        if (Obj)
        {
            Obj.lbCnt.text = "";//图标右下角的物品数字
            transform.Find("Label").GetComponent<UILabel>().text = Item.ColorName(Obj.Data.iID);//图标下文字，物品名称
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    protected override void OnClick()
    {
        if(bActivate)	Toggle(true);
		
		DropList.ShowItemTip(GetComponentInChildren<Item>());
    }

    public override void Toggle(bool bToggle)
    {
    }
}
