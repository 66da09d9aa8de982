/*
 * Base class for selectable UI entries whose look comes from a child sprite named "Bg". State is
 * shared statically across all instances: one pressed Unit, one dragged object and one temporary
 * panel (goTemp). Toggle(true) first untoggles the previously pressed Unit, so only one Unit is
 * toggled at a time, and swaps the background between the normal, toggle and disable names from
 * dictSkin. Enable swaps between the normal and disable names. CreateSubPanel replaces goTemp, and
 * losing selection hides the BaseTip tied to goTemp.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 可被选择的UI元素界面
/// </summary>

public class Unit : MonoBehaviour , System.IComparable
{
    /// <summary>
    /// Keyed by the background sprite name that an entry starts with; each value holds the normal,
    /// toggle and disable sprite names. An empty normal name leaves the background with no sprite
    /// when untoggled, so Toggle fades it out.
    /// </summary>
    protected static Dictionary<string, STToggleSkin> dictSkin =
        new Dictionary<string,STToggleSkin>(){
            { "win_beibaoge", new STToggleSkin("win_beibaoge", "win_beibaoge2", "") },
            { "win_wenzhangdi1", new STToggleSkin("win_wenzhangdi1", "win_wenzhangdi21", "") },
            { "win_dikuang", new STToggleSkin("win_dikuang", "win_dikuang2", "") },
            { "win_xiaokuang", new STToggleSkin("win_xiaokuang", "win_huangtiao", "") },
            { "win_shurukuang", new STToggleSkin("win_shurukuang", "win_huangtiao", "") },
            { "bt_anniu", new STToggleSkin("", "win_xuanzhong", "") },
            { "win_wupingdi1", new STToggleSkin("win_wupingdi1", "win_wupingdi1", "") },
        };

    /// <summary>
    /// Panel made by CreateSubPanel and shared by every Unit; OnSelect also passes it to
    /// BaseTip.Hide.
    /// </summary>
    private static GameObject mTemp = null;
    private static GameObject mDragging;
    /// <summary>
    /// The one Unit currently toggled on across all instances, or null.
    /// </summary>
    private static Unit mPressed;
    #region 属性
    public static GameObject goTemp
    {
        get { return mTemp; }
        set { mTemp = value; }
    }

    public static GameObject goDragging
    {
        get { return mDragging; }
        protected set { mDragging = value; }
    }

    /// <summary>
    /// 留作扩展,因为可能redirect到上一级处理
    /// 所以protected
    /// </summary>
    public virtual GameObject GetDragging
    {
        protected set { goDragging = value; }
        get { return goDragging; }
    }

    public static Unit goPressed
    {
        get { return mPressed; }
        protected set { mPressed = value; }
    }

    /// <summary>
    /// 留作扩展,因为可能redirect到上一级处理
    /// 所以protected
    /// </summary>
    public virtual Unit GetPressed
    {
        protected set { goPressed = value; }
        get { return goPressed; }
    }

    public Transform cachedTransform
    {
        get
        {
            // Caches the transform on first use.
            if (mTrans == null) mTrans = transform;
            return mTrans;
        }
    }

    public STToggleSkin Skin
    {
        get { return skin; }
    }
    #endregion

    private Transform mTrans;
    protected STToggleSkin skin;
    private UISprite mBack;

    internal void setDragging(GameObject go)
    {
        GetDragging = go;
    }

    protected virtual void OnDestroy()
    {
        // Clears the shared pressed slot, so a later Toggle(true) on another Unit does not call
        // Toggle(false) on this destroyed one.
        if (GetPressed == this) GetPressed = null;
    }

    public virtual int CompareTo(System.Object obj)
    {
        return 0;
    }

    #region NGUI事件
    protected virtual void OnSelect(bool bSelect)
    {
        if (bSelect)
        {
        }
        else
        {
            // When selection is lost, the tip is hidden unless the last raycast hit something
            // inside a BaseTip, so clicks within the tip keep it open.
            if (UICamera.lastHit.collider == null || NGUITools.FindInParents<BaseTip>(
                UICamera.lastHit.collider.gameObject) == null)
                BaseTip.Hide(goTemp);
        }
    }

    public virtual void Toggle(bool bToggle)
    {
        // The skin is looked up once and cached, using the current sprite name. The first call
        // must therefore come while the background still shows a dictSkin key; otherwise it logs
        // and changes nothing.
        if (skin == null && !dictSkin.TryGetValue(Back.spriteName, out skin))
        {
            Debug.LogError("Null Skin!");
            return;
        }

        if (bToggle)
        {
            // Does nothing when this Unit is already pressed, so repeated Toggle(true) calls do
            // not restart the fade.
            if (GetPressed != this)
            {
                if (GetPressed != null) GetPressed.Toggle(false);
                // A background showing the disable sprite keeps it. When disable is empty, this
                // check always passes.
                if (Back.spriteName != skin.disable || string.IsNullOrEmpty(skin.disable))
                    Back.spriteName = skin.toggle; // 放在这里解决同Toggle事件多次反应的问题
                GetPressed = this;
            }
        }
        else
        {
            if (Back.spriteName != skin.disable || string.IsNullOrEmpty(skin.disable))
                Back.spriteName = skin.normal;
            if (GetPressed == this) 
                GetPressed = null;
        }

        // Fades only while the sprite is active. An empty sprite name drops alpha to 0 at once;
        // otherwise alpha fades to 1 over 0.5 seconds and the sprite is resized to its pixel size.
        if (Back.gameObject.activeInHierarchy)
        {
            if (string.IsNullOrEmpty(Back.spriteName))
            {
                TweenAlpha.Begin(Back.gameObject, 0, 0);
            }
            else
            {
                TweenAlpha.Begin(Back.gameObject, 0.5f, 1.0f);
                Back.MakePixelPerfect();
            }
        }
    }

    public virtual void Enable(bool bEnable)
    {
        // Same lazy skin lookup as Toggle, with the same precondition on the starting sprite name.
        if (skin == null && !dictSkin.TryGetValue(Back.spriteName, out skin))
        {
            Debug.LogError("Null Skin!");
            return;
        }

        if (bEnable)
        {
            // Restores the normal sprite even when this Unit is currently toggled.
            Back.spriteName = skin.normal;
        }
        else
        {
            // Without a disable name, disabling leaves the sprite as it is.
            if (!string.IsNullOrEmpty(skin.disable)) 
                Back.spriteName = skin.disable;
        }

        if (string.IsNullOrEmpty(Back.spriteName))
        {
            Back.alpha = 0f;
        }
        else
        {
            Back.MakePixelPerfect();
        }
    }
    #endregion

    #region 公用方法
    //! 析构旧的面板，重建一个新面板，给新创建的Unit使用
    //! 用处：上换下或翻页时界面刷新
    public static GameObject CreateSubPanel(GameObject parent)
    {
        // Removes the previous shared panel before making its replacement, so only one panel is
        // kept.
        Destroy(goTemp);
        goTemp = NGUITools.AddChild<UIPanel>(parent).gameObject;
        goTemp.name = "pnUnit";
        // Keeps x and y and sets z to -50.
        goTemp.transform.localPosition =
            new Vector3(goTemp.transform.localPosition.x, goTemp.transform.localPosition.y, -50.0f);
        return goTemp;
    }
    #endregion

    public class STToggleSkin
    {
        public STToggleSkin(
            string n, 
            string t, 
            string d
            )
        {
            normal = n;
            toggle = t;
            disable = d;
        }

        public string normal;
        public string toggle;
        public string disable;
    }

    public UISprite Back
    {
        get
        {
            // Unity's bool check also re-finds the sprite after it has been destroyed. The entry
            // needs a child named "Bg" with a UISprite.
            if (!mBack)
            {
                mBack = cachedTransform.Find("Bg").GetComponent<UISprite>();
            }
            return mBack;      
        }
    }
} // Unit
