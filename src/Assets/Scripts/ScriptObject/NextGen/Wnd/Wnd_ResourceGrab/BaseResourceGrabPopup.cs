using UnityEngine;
/// <summary>
/// 取消事件的窗口基类
/// </summary>
public class BaseResourceGrabPopup : MasterWnd2
{
    // Use this for initialization
    void Start()
    {

    }
    
    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 刷新显示
    /// </summary>
    public virtual void UpdateDisplayIn()
    {

    }
    /// <summary>
    /// 静态调用
    /// </summary>
    public static void UpdateDisplay()
    {
        // This does nothing unless the current secondary window is a resource-grab popup.
        // Subclasses supply the refresh through UpdateDisplayIn.
        if (null != MasterWnd2.m_instance && MasterWnd2.m_instance is BaseResourceGrabPopup)
        {
            BaseResourceGrabPopup data = (MasterWnd2.m_instance as BaseResourceGrabPopup);
            data.UpdateDisplayIn();
        }
    }
    /// <summary>
    /// C# default arguments follow the static type at the call site, so calls made through a base
    /// reference use the base default, not Cancel.
    /// </summary>
    protected override void Init(EventBlocker.EventBlockType blockType = EventBlocker.EventBlockType.Cancel)
    {
        base.Init(blockType);
    }
}
