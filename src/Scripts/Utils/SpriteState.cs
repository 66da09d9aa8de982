/*
 * Greys out UI under a target. SetObjState tints every SpriteState's sprite and every UILabel
 * found by GetComponentsInChildren on the target, the target included. A null target only logs a
 * warning.
 */
using UnityEngine;

public class SpriteState : MonoBehaviour
{
    private UISprite m_sprite;

    /// <summary>
    /// Caches the sprite that SetNomal tints.
    /// </summary>
    void Awake()
    {
        m_sprite = GetComponent<UISprite>();
    }

    void Update()
    {

    }

    /// <summary>
    /// eType is ignored, and every call sets grey.
    /// </summary>
    public void SetNomal(E_SpriteStateType eType)
    {
        m_sprite.color = Color.gray;
    }

    /// <summary>
    /// 设置某个目标下的子节点的状态
    /// </summary>
    public static void SetObjState(GameObject target, E_SpriteStateType eType)
    {
        if (null == target)
        {
            Debug.LogWarning("target == null");
            return;
        }

        //1.sprite
        SpriteState[] arrSptite = target.GetComponentsInChildren<SpriteState>();
        foreach (SpriteState item in arrSptite)
        {
            item.SetNomal(eType);
        }

        //2.UILabel
        UILabel[] arrLable = target.GetComponentsInChildren<UILabel>();
        foreach (UILabel item in arrLable)
        {
            item.color = Color.gray;
        }
    }
}
