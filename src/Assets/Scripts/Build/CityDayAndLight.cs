/*
 * Fades a city night-lighting overlay in from 19:00 to 07:59 local time and out for the rest of
 * the day, checking once a minute. Create loads a single instance under Anchor/PanelUI, or reruns
 * the check if one already exists. The static m_bLight survives the instance, so a recreated
 * overlay starts in the last known state without fading. UpdateRegion composites region sprites
 * from an atlas onto a lazily created 1700×960 light texture, each sprite only once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CityDayAndLight : MonoBehaviour
{
    public enum E_LightType
    {
        eBuilding = 0,
        eNPC = 1,
        eGoods = 2,
    }

    /// <summary>
    /// Keyed by the integer values of E_LightType. UpdateBuilding puts the prefix before the id;
    /// for example, type 2 with id 3 gives "g3".
    /// </summary>
    public static Dictionary<int, object> m_strLightName = new Dictionary<int, object>()
    {
        { 0,string.Empty},
        { 2,"g"},
        { 1,"npc"},
    };

    public Texture2D m_mainTexture;
    public UITexture m_lightSprite;
    public UIAtlas m_regionAtlas;
    public TweenAlpha m_alpha;

    public GameObject m_objLight;

    /// <summary>
    /// Names already drawn onto the light texture, so UpdateRegion never composites the same sprite
    /// twice.
    /// </summary>
    private List<string> m_manegedLight = new List<string>();

    private Texture2D m_lightTexture;

    private bool m_bInit;

    private static CityDayAndLight m_hIntance = null;

    static bool m_bLight = false;
	// Use this for initialization
	void Start () 
    {
        // Restores the overlay's visibility from the static state, then checks the time
        // immediately and every 60 seconds after that.
        m_objLight.SetActive(m_bLight);
        InvokeRepeating("RepeatCheckTime", 0, 60f);
	}

    // Update is called once per frame
	void Update () 
    {

	}

    private void Tests()
    {
        foreach (string str in m_regionAtlas.GetListOfSprites())
        {
            UpdateRegion(str);
        }
    }

    private void UpdateRegion(string strName)
    {
        if (m_manegedLight.Contains(strName))
        {
            return;
        }

        m_manegedLight.Add(strName);

        if (m_lightTexture == null)
        {
            // Created on first use and seeded from m_mainTexture. SetPixels needs the same pixel
            // count, so the main texture must also be 1700×960.
            m_lightTexture = new Texture2D(1700, 960);
            m_lightTexture.SetPixels(m_mainTexture.GetPixels());
            m_lightTexture.Apply();

            m_lightSprite.mainTexture = m_lightTexture;
        }

        UIAtlas.Sprite spriteData = m_regionAtlas.GetSprite(strName);

        if (spriteData != null)
        {
            Texture2D mainTexture = (Texture2D)m_regionAtlas.texture;
            Rect outer = spriteData.outer;
            // Atlas rects measure y from the top, while GetPixels counts from the bottom. Example:
            // an atlas 1024 high with yMin 100 and height 50 reads from y = 874.
            Color[] pixels = mainTexture.GetPixels((int)outer.xMin, mainTexture.height - (int)outer.yMin - (int)outer.height, (int)outer.width, (int)outer.height);

            // Centres the sprite on the 1700×960 canvas, shifted by the padding difference.
            // Example: a 200-wide sprite with equal padding gets (1700 − 200) / 2 = 750.
            int iOffsetX = ((int)((spriteData.paddingLeft - spriteData.paddingRight) * outer.width) + 1700 - (int)outer.width) / 2;
            int iOffsetY = ((int)((spriteData.paddingBottom - spriteData.paddingTop) * outer.height) + 960 - (int)outer.height) / 2;
            ToolTextrue.Reset(m_lightTexture, pixels, (int)outer.width, (int)outer.height, iOffsetX, iOffsetY);
        }
    }

    private void UpdateBuilding(int iType,int iID)
    {
        string strName = m_strLightName[iType] + "" + iID;
        UpdateRegion(strName);
    }

    private void RepeatCheckTime()
    {
        if (!m_bInit)
        {
            // Stretches the light object to the manual screen size once, on the first check, which
            // runs from Start.
            m_objLight.transform.localScale = new Vector3(AutoScale.iManualWidth, AutoScale.iManualHeight, 1);
            m_bInit = true;
        }
        
        int iHour = DateTime.Now.Hour;

        bool bLight = false;
        // Hours 19 to 23 and 0 to 7 count as night.
        if (iHour >= 19 || iHour <= 7)
        {
            bLight = true;
        }

        UpdateLight(bLight);
    }

    private void UpdateLight(bool bLight)
    {
        // Returns when the state is unchanged, so the minute check does not restart the fade.
        if (bLight == m_bLight)
        {
            return;
        }

        m_bLight = bLight;
        // Activated even when fading out, so the fade is visible. OnFinished hides the object once
        // alpha reaches 0.
        m_objLight.SetActive(true);
        if (bLight)
        {
                m_alpha.from = 0;
                m_alpha.to = 1;
                // Clearing the callback stops a pending fade-out handler from hiding the overlay
                // after a fade-in.
                m_alpha.onFinished = null;
        }
        else
        {
                m_alpha.from = 1;
                m_alpha.to = 0;
                m_alpha.onFinished = OnFinished;
        }

        m_alpha.duration = 3;
        m_alpha.enabled = true;
        m_alpha.Reset();
    }


    //===============================================
    private void OnFinished(UITweener tween)
    {
        m_objLight.SetActive(false);
    }

    public static void Create()
    {
        if (m_hIntance == null)
        {
            GameObject panelObj = GameObject.Find("Anchor/PanelUI");
            if (panelObj != null)
            {
                AssetBundleLoader.AddChild(panelObj, "DynamicPrefabs/Activities/CityDayAndLight", null,
                    (GameObject go) =>
                    {
                        m_hIntance = go.GetComponent<CityDayAndLight>();
                    });
            }
        }
        else
        {
            // An existing instance just rechecks the time immediately.
            m_hIntance.RepeatCheckTime();
        }
    }

    void OnDestroy()
    {
        // Clearing the static lets Create load a fresh instance. m_bLight is kept.
        m_hIntance = null;
    }
    
    public static void Clean()
    {

    }

    public static CityDayAndLight Instance
    {
        get
        {
            // Null until the asynchronous load in Create completes, and again after the object is
            // destroyed.
            return m_hIntance;
        }
    }
}
