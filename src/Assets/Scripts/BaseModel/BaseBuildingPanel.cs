/*
 * Base for building popup windows. The static Create methods load a panel prefab from
 * m_strPanelPath under the object found by strRoot, rename it, and pass its setup value by
 * SendMessage to InitBaseInfo on the new object. InitBaseInfo loads the building record, fills the
 * optional item and description widgets, slides eMove panels up from the bottom edge, then calls
 * the ExtraDataInit hook. Closing an eMove panel tweens it back down and TweenPositinEnd destroys
 * it, while eNormal panels are destroyed at once. Both paths clear the shared Wnd when it points
 * at this panel.
 */
using UnityEngine;
using System.Collections.Generic;//集合使用到List集合
using System.Runtime.InteropServices; //动态链接库


public class BaseBuildingPanel : MasterWnd
{
    public BuildingItem m_buildingItem;
    public UILabel m_labelDes;
    public E_PanelType m_panelType;

    protected BuildingDataInfo m_Bulding;

    protected int m_iShowY;
    protected int m_iDisappearY;
    protected int m_iNext;
    /// <summary>
    /// Window height: the shown and hidden Y sit half of it above and below AutoScale.iBottom, e.g.
    /// a bottom of -320 gives -240 shown and -400 hidden.
    /// </summary>
    protected int m_iWinHeight = 160;

    public static readonly string m_strPanelPath = "DynamicPrefabs/BuildingPanel/";

    public override void UpdateDisplay(object obj)
    {

    }

    public override void ShowItemTip(object obj)
    {
        base.ShowItemTip(obj);
    }

    public static void CreateProductPanel(SpeedStructParam param)
    {
        AssetBundleLoader.AddChild(GameObject.Find(strRoot), m_strPanelPath + "ProductSpeed", null, delegate(GameObject go)
        {
            go.name = "ProductSpeed";
            go.SendMessage("InitBaseInfo", param);
        });
    }

    public static void CreateBuilding(int iBuildingID)
    {
        AssetBundleLoader.AddChild(GameObject.Find(strRoot), m_strPanelPath + "CreateBuildingPanel", null, delegate(GameObject go)
        {
            go.name = "CreateBuildingPanel";
            go.SendMessage("InitBaseInfo", iBuildingID);
        });
    }

    protected virtual void ExtraDataInit()
    {

    }

    public static void CreateUpgradePanel(SpeedStructParam param)
    {
        AssetBundleLoader.AddChild(GameObject.Find(strRoot), m_strPanelPath + "UpgradeSpeedPanel", null, delegate(GameObject go)
        {
            go.name = "UpgradeSpeedPanel";
            go.SendMessage("InitBaseInfo", param);
        });
    }

    protected virtual void InitBaseInfo(int iBuildingID)
    {
        m_Bulding = BuildingManager.GetBuildingData(iBuildingID);

        if (m_buildingItem)
        {
            m_buildingItem.SetBuildingItem(m_Bulding.iBuildingID, m_Bulding.iBuildingType, m_Bulding.iBuildingGrade);
        }

        //修改发展面板问题为构建面板
        if (m_labelDes != null)
        {
            m_labelDes.text = m_Bulding.strBuildingDes;
        }

        if (m_panelType == E_PanelType.eMove)
        {
            gameObject.transform.localPosition = new Vector3(0, AutoScale.iBottom, -100);

            m_iDisappearY = AutoScale.iBottom - m_iWinHeight / 2;
            m_iShowY = AutoScale.iBottom + m_iWinHeight / 2;
            // The first tween moves to the shown Y. PanelTweenPosition then flips m_iNext, so the
            // next call, from OnButtonExit, hides the panel.
            m_iNext = m_iShowY;

            PanelTweenPosition();
        }

        ExtraDataInit();
    }

    public override void OnButtonExit(GameObject go)
    {
        OnCloseSound();
        if (m_panelType == E_PanelType.eMove)
        {
            PanelTweenPosition();
        }
        else if (m_panelType == E_PanelType.eNormal)
        {
            Destroy(gameObject);
            if (Wnd == this)
            {
                Wnd = null;
            }
        }
    }

    protected void PanelTweenPosition()
    {
        TweenPosition tweenPos = GetComponent<TweenPosition>();
        if (tweenPos == null)
        {
            tweenPos = gameObject.AddComponent<TweenPosition>();
        }
        tweenPos.from = tweenPos.transform.localPosition;
        tweenPos.duration = 0.2f;
        tweenPos.to = new Vector3(tweenPos.transform.localPosition.x, m_iNext, 0);
        tweenPos.eventReceiver = gameObject;
        tweenPos.callWhenFinished = "TweenPositinEnd";
        
        // Flipped after the tween is set up, so m_iNext names the leg after the running one;
        // TweenPositinEnd depends on this.
        m_iNext = (m_iNext == m_iShowY ? m_iDisappearY : m_iShowY);
    }

    void TweenPositinEnd(TweenPosition tween)
    {
        Destroy(tween);
        // m_iNext back at the shown Y means the finished leg was the hide, so the window is
        // removed; after the show leg only the tween is destroyed.
        if (m_iNext == m_iShowY)
        {
            Destroy(gameObject);
            if (Wnd == this)
            {
                Wnd = null;
            }
        }
    }
}
