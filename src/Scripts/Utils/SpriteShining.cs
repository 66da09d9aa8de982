/*
 * Makes a sprite blink between two atlases. Start shows atlas A and fades the sprite out over 0.5.
 * Each finished fade calls ChangeAtlas, which swaps the atlas if the sprite reached full
 * transparency and then plays the fade in the opposite direction. This repeats until the fade
 * limit is hit or the component is destroyed, and OnDestroy then leaves atlas B shown at full
 * opacity.
 */
using UnityEngine;

public class SpriteShining : MonoBehaviour
{
    public UIAtlas m_atlasA;
    public UIAtlas m_atlasB;

    private TweenAlpha m_alpha;
    private UISprite m_sprite;

    // 持续时长
    private int m_iTime = 0;
    // 当前时长
    private int m_iCurTime = 0;

    void Start()
    {
        m_sprite = GetComponent<UISprite>();
        if (m_sprite == null)
        {
            return;
        }

        m_sprite.atlas = m_atlasA;
        m_sprite.MakePixelPerfect();

        TweenAlpha alphaTween1 = GetComponent<TweenAlpha>();
        if (alphaTween1 == null)
        {
            alphaTween1 = gameObject.AddComponent<TweenAlpha>();
        }
        alphaTween1.enabled = true;
        alphaTween1.duration = 0.5f;
        alphaTween1.from = 1.0f;
        alphaTween1.to = 0f;
        alphaTween1.onFinished = new UITweener.OnFinished(this.ChangeAtlas);
        alphaTween1.Reset();
    }

    void Update()
    {

    }

    void ChangeAtlas(UITweener tween)
    {
        TweenAlpha tr = tween as TweenAlpha;
        // Compares the float with a tolerance. The swap happens only after a fade to 0, so the
        // change is made while the sprite is invisible.
        if (Mathf.Abs(tr.to) < 0.00001f)
        {
            m_sprite.atlas = (m_sprite.atlas == m_atlasA) ? m_atlasB : m_atlasA;
            m_sprite.MakePixelPerfect();
        }
        float alpha = tr.from;
        m_alpha = tr;
        m_alpha.from = tr.to;
        m_alpha.to = alpha;
        m_alpha.duration = 0.5f;
        m_alpha.onFinished = new UITweener.OnFinished(ChangeAtlas);
        m_alpha.Reset();
        m_alpha.enabled = true;

        m_iCurTime++;
        // Counts finished fades, and an m_iTime of 0 never stops. StartShining doubles its count,
        // so iTime 3 gives 6, and destruction comes at the seventh fade end.
        if (m_iTime != 0 && m_iCurTime > m_iTime)
        {
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        if (m_alpha != null)
        {
            m_alpha.enabled = false;
        }

        if (m_sprite == null)
        {
            return;
        }

        m_sprite.atlas = m_atlasB;
        m_sprite.MakePixelPerfect();
        // Color.white has alpha 1, which undoes any partial fade.
        m_sprite.color = Color.white;
    }

    /// <summary>
    /// Reuses an existing component and only replaces its atlases and limit.
    /// </summary>
    public static SpriteShining StartShining(GameObject go, 
        UIAtlas atlasA, UIAtlas atlasB, int iTime = 0)
    {
        SpriteShining ss = go.GetComponent<SpriteShining>();
        if (ss == null)
        {
            ss = go.AddComponent<SpriteShining>();
        }
        ss.m_atlasA = atlasA;
        ss.m_atlasB = atlasB;
        ss.m_iTime = iTime * 2;

        return ss;
    }

    /// <summary>
    /// The inner Destroy call resolves to UnityEngine.Object.Destroy, since a SpriteShining is not
    /// a GameObject.
    /// </summary>
    public static void Destroy(GameObject go)
    {
        SpriteShining ss = go.GetComponent<SpriteShining>();
        if (ss != null)
        {
            Destroy(ss);
        }
    }
}
