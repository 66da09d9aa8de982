/*
 * Plays a sword-and-shield transition over a screenshot while a battle scene loads, with one live
 * instance held in the static Instance. The background tween chains into OnBackgroundFinished,
 * whose shield tween chains into OnSwordCross and sets bAniFinished; the static Hide sets
 * bLoadFinished. Once both are set, Finish assigns goAni, which lets Update fade and enlarge the
 * animation over hideDura before the window and screenshot are destroyed.
 */
using UnityEngine;

public class LoadingBattle : MonoBehaviour
{
    private const int FPS = 20;             // 序列帧的帧率
    private const float bgDura = 0.3f;      // 背景出现的时间
    private const float stayDura = 0.2f;    // 背景停留的时间
    public const float hideDura = 0.5f;     // 隐藏的时间
    private const float hideScale = 10.0f;  // 消失时候盾牌的放大系数
    private static LoadingBattle Instance;

    public UITexture texBack;               // 淡入的背景图
    public UISlicedSprite spBackground;     // 渲染在最底层的渐变控件
    public UISprite spShieldL;
    public UISprite spShieldR;
    public UISprite spSwordL;
    public UISprite spSwordR;

    private TweenAlpha tweenAlpha;          // 透明度淡入的动画
    private GameObject goAni;               // 持续动画的总节点

    private bool bAniFinished;              // 动画已经放完的标志
    private bool bLoadFinished;             // 场景加载完毕的标志
    private float minusDura = hideDura;     // 在 OnSwordCross 的时候会减去这个时间，这样才能保持开始消失之前有一个动态的效果

    // Use this for initialization
	void Start() 
    {
        // A second window destroys itself and leaves the first as Instance.
        if (Instance != null)
        {
            UnityEngine.Object.Destroy(gameObject);
            return;
        }
        else
        {
            Instance = this;
        }

        texBack.mainTexture = ScreenCapture.t2dScreen;

        // 淡入的同时，矩形特效下移产生拖尾效果
        TweenAlpha.Begin(spBackground.gameObject, bgDura, 0.5f);
        TweenPosition.Begin(spBackground.gameObject, bgDura * 0.5f, spBackground.transform.localPosition).onFinished = OnBackgroundFinished;
	}

    void Update()
    {
        // 盾牌和剑过中线的时候播放淡出动画，在动画之前强势销毁可能会造成隐藏不了之类的诡异现象
        if (goAni != null)
        {
            // minusDura runs down from hideDura, alpha is the remaining fraction, and the scale
            // grows toward hideScale. Example: 0.25 s in, alpha is 0.5 and the scale is 5.
            minusDura -= Time.deltaTime;
            if (minusDura < 0)
            {
                // 淡出动画已经播完了
                OnEaseOutFinished(null);
            }
            spShieldL.alpha = minusDura / hideDura;
            spShieldR.alpha = minusDura / hideDura;
            spSwordL.alpha = spShieldL.alpha;
            spSwordR.alpha = spShieldL.alpha;
            goAni.transform.localScale = Vector3.one * hideScale * ((hideDura - minusDura) / hideDura);
        }

        // 如果现在两项都已经满足了，就可以开始了
        if (bAniFinished && bLoadFinished)
        {
            // Runs every frame while both flags hold; Finish only reassigns goAni, so repeats
            // change nothing.
            Finish();
        }
    }

    void OnDestroy()
    {
        if (Instance != null && Instance != this)
        {
            Debug.LogError("Unexpect LoadingBattle Window!");
            UnityEngine.Object.Destroy(Instance.gameObject);
        }
        // Instance is cleared, so Hide does nothing until another window starts.
        Instance = null;
    }

	void OnBackgroundFinished(UITweener tween)
    {
        spSwordL.alpha = 1.0f;
        spSwordR.alpha = 1.0f;
        spShieldL.alpha = 1.0f;
        spShieldR.alpha = 1.0f;
        UISpriteAnimationEx shieldL = spShieldL.gameObject.AddComponent<UISpriteAnimationEx>();
        shieldL.mFPS = FPS;
        shieldL.SetCurSprite("shield_", false);
        shieldL.SetDefaultSprite("shield_4");
        UISpriteAnimationEx shieldR = spShieldR.gameObject.AddComponent<UISpriteAnimationEx>();
        shieldR.mFPS = FPS;
        shieldR.SetCurSprite("shield_", false);
        shieldR.SetDefaultSprite("shield_4");

		// 剑入场
        TweenPosition.Begin(spSwordL.gameObject, 0.1f, Vector3.zero).method = UITweener.Method.EaseIn;
		TweenPosition.Begin(spSwordR.gameObject, 0.1f, Vector3.zero).method = UITweener.Method.EaseIn;
        // 盾牌中间碰撞的点
        TweenPosition.Begin(spShieldL.gameObject, bgDura, spShieldL.transform.localPosition).onFinished = OnSwordCross;
        TweenPosition.Begin(spShieldR.gameObject, bgDura, spShieldR.transform.localPosition);
    }
    void OnSwordCross(UITweener tween)
    {
        bAniFinished = true;

        Destroy(tween);
        Debug.Log("Load Battle: Animation Finished");
    }
    void OnEaseOutFinished(UITweener tween)
    {
        // The texture reference is dropped before the screenshot texture itself is destroyed.
        texBack.mainTexture = null;
        Destroy(gameObject);
        Destroy(ScreenCapture.t2dScreen);
    }

    void Finish()
    {
        goAni = spShieldL.transform.parent.gameObject;
    }

    static public void Hide()
    {
        // Takes effect only after a window's Start has set Instance.
        if (null != Instance)
        {
            Instance.bLoadFinished = true;
        }
        Debug.Log("Load Battle: Scene Finished");
    }
}
