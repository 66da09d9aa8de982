/*
 * An ItemSlot for popup windows that shows its item tooltip on a shared sub-panel in front of the
 * popup, and can hide the count when it is zero or less.
 */
using UnityEngine;

public class WndItemSlot : ItemSlot
{
    public GameObject goPanel = null;

    // Use this for initialization
    void Awake()
    {
        // Set in Awake, so the move toggle is off before any click can happen.
        MvToggle = MoveToggle.None;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    protected override void OnClick()
    {
        if (bActivate)
            Toggle(true);
        // The shared sub-panel is created under the slot's parent only if none exists, then moved
        // to z = -1.6.
        if (Unit.goTemp == null)
            Unit.CreateSubPanel(transform.parent.gameObject);
        Unit.goTemp.transform.position = new Vector3(0, 0, -1.6f);
        BaseTip.Hide();

        Item item = this.Obj;

        if (item != null)
        {
            // The tooltip is anchored to the "Bg" child when present, otherwise to the slot
            // itself.
            Transform trans = cachedTransform.Find("Bg");
            if (trans == null)
                trans = cachedTransform;

            item.ToolTip(Unit.goTemp, trans, false);
        }
    }

    public static void Create(GameObject parent, int index, int id, int count, MSlot.DelegateCreated onCreated = null)
    {
        CMD_G_ItemData data = new CMD_G_ItemData()
        {
            iIndex = index,
            iID = id,
            iCount = count
        };
        ItemSlot.Create<WndItemSlot>(parent, data, PATH, delegate(MSlot slot)
        {
            // The caller's callback runs first, then the count label is hidden when the count is 0
            // or less.
            if (onCreated != null)
                onCreated(slot);
            Transform trans = slot.transform.FindChild("Count");
            if(trans != null && count <= 0)
            {
                trans.gameObject.SetActive(false);
            }
        });
    }

    public void SetTipsPanel(GameObject panel)
    {
        goPanel = panel;
    }
}
