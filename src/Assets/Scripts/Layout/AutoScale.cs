/*
 * Sizes the NGUI UIRoot against an 800x480 reference layout, once per component instance, and
 * publishes the result through static properties. The work runs in the first Update after Start,
 * and Start and OnDestroy clear the flag so that a new instance computes it again.
 */
using UnityEngine;

public class AutoScale : MonoBehaviour
{
	public const float FixWidth = 800.0f;
	public const float FixHeight = 480.0f;

	private static int m_iManualHeight = 0;
    static float m_fReduseSize = 0;
    public static bool m_bInit = false;

    void Start()
    {
        m_bInit = false;
    }


    // Update is called once per frame
    void Update()
    {
        if (!m_bInit)
        {
            m_bInit = true;

            //width/height<5:3  base on FixWidth
            if ((float)Screen.width / (float)Screen.height < ((float)FixWidth / (float)FixHeight))
            {
                // Screens narrower than 5:3 get a taller virtual height so that the full 800 width
                // fits: at 1024x768 this gives 800*0.75 = 600, and fReduseSize is 800/1024/2 =
                // 0.390625.
                m_iManualHeight = (int)(FixWidth * ((float)Screen.height / (float)Screen.width));
                GetComponent<UIRoot>().manualHeight = m_iManualHeight;
                m_fReduseSize = FixWidth / Screen.width / 2;
            }
            // base on height
            else
            {
                m_iManualHeight = GetComponent<UIRoot>().manualHeight;
                m_fReduseSize = 1f / 2;
            }

            Debug.Log(string.Format("SCREEN: {0}x{1}", Screen.width, Screen.height));


        }
    }

    public static int iManualHeight
    {
        get { return AutoScale.m_iManualHeight; }
    }

    public static int iManualWidth
    {
        get { 
			// An integer virtual width: with 1024x768 and a height of 600 it is 800, and iBottom
			// is -300.
			return Screen.width*m_iManualHeight / Screen.height;
        } 
    }
    public static int iBottom
    {
        get
        {
            return -(m_iManualHeight / 2);
        }
    }
    public static float fReduseSize
    {
        get { return AutoScale.m_fReduseSize; }
    }
    void Awake()
    {
    }

    void OnDestroy()
    {
        m_bInit = false;
    }
    public static bool bInit
    {
        get { return m_bInit; }
    }
}
