/*
 * Sizes the sprite once at start with GlobalMethod.AdjustIconSize, using the set width and height,
 * or the screen size divided by AutoScale.fReduseSize when either is zero.
 */
using UnityEngine;

public class AdjustSprite : MonoBehaviour
{
    public int m_iWidth;
    public int m_iHeight;
    public UISprite m_sprite;
	// Use this for initialization
	void Start () {
        // Falls back to the UISprite on this same object when none was assigned in the inspector.
        if (m_sprite == null)
        {
            m_sprite = this.GetComponent<UISprite>();
        }
        if (m_iWidth == 0 || m_iHeight == 0)
        {
            GlobalMethod.AdjustIconSize(m_sprite, (int)(Screen.width / AutoScale.fReduseSize), (int)(Screen.height / AutoScale.fReduseSize), false);
        }
        else
        {
            GlobalMethod.AdjustIconSize(m_sprite, m_iWidth, m_iHeight, false);
        }
       
	}

   
}
