using UnityEngine;
/// <summary>
/// 资源争夺页签的详细界面基类
/// </summary>
public class BaseResourceGrabPanel : MasterWnd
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
    /// 资源争夺页签的刷新显示
    /// </summary>
    public static void UpdateDisPlayEx()
    {
        // This refreshes only when the current main window is a resource-grab panel; otherwise the
        // call does nothing.
        if (null != MasterWnd.Wnd && MasterWnd.Wnd is BaseResourceGrabPanel)
        {
            BaseResourceGrabPanel grabPage = (MasterWnd.Wnd as BaseResourceGrabPanel);
            grabPage.UpdateDisPlayIn();
        }
    }
    /// <summary>
    /// 刷新显示
    /// </summary>
    public virtual void UpdateDisPlayIn()
    {

    }
}
