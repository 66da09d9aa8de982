/*
 * Plays a floating damage number. Create loads the prefab, adds it under a parent at zero scale
 * and sets the text. It then scales the number up over 0.3 s, waits 0.5 s, and fades every sprite
 * out over 0.5 s. The first fade to finish destroys the whole object.
 */
using UnityEngine;
using System.Collections;

public class HurtAnimation : MonoBehaviour
{
    private const string PATH_HURT_ANIMATION = "DynamicPrefabs/WorldBoss/HurtAnimation";

    public Number hurtValue;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void ScaleAnimation()
    {
        //AddScaleAnimation
        TweenScale tween = gameObject.AddComponent<TweenScale>();
        tween.method = UITweener.Method.EaseIn;
        tween.from = Vector3.zero;
        tween.to = Vector3.one;
        tween.eventReceiver = gameObject;
        // When the scale tween finishes, it triggers the wait-then-fade step.
        tween.onFinished = AlphaAnimation;
        tween.duration = 0.3f;
    }

    void AlphaAnimation(UITweener tween)
    {
        StartCoroutine(WaitToDestroy(0.5f, tween));
    }

    IEnumerator WaitToDestroy(float waitTime, UITweener tween)
    {
        yield return new WaitForSeconds(waitTime);

        if(tween != null)
        {
            // Every UISprite under the object gets its own alpha tween, so the whole number fades
            // together.
            UISprite[] spArr = transform.GetComponentsInChildren<UISprite>();
            foreach(UISprite sp in spArr)
            {
                TweenAlpha alhpaTween = sp.gameObject.AddComponent<TweenAlpha>();
                alhpaTween.from = 1;
                alhpaTween.to = 0;
                alhpaTween.eventReceiver = gameObject;
                alhpaTween.onFinished = AlphaFinish;
                alhpaTween.duration = 0.5f;
            }
            // Removes the finished scale tween, so only the fades remain.
            Destroy(tween);
        }
    }
    
    void AlphaFinish(UITweener tween)
    {
        Destroy(tween);
        // Each fade reports here, so the first one to finish destroys the object along with the
        // other fades.
        Destroy(gameObject);
    }

    public void StartAnimation()
    {
        ScaleAnimation();
    }

    public static void Create(GameObject parent, int hurt, Vector3 pos)
    {
        AssetBundleLoader.LoadPrefab(PATH_HURT_ANIMATION, delegate(UnityEngine.GameObject go)
        {
            GameObject newGo = AssetBundleLoader.AddChild(PATH_HURT_ANIMATION, parent);
            HurtAnimation newAni = newGo.GetComponent<HurtAnimation>();
            // Scale is zeroed before the tween starts, so the number does not flash at full size.
            newGo.transform.localScale = Vector3.zero;
            newAni.hurtValue.SetValue("-" + hurt);
            newAni.StartAnimation();
            newGo.transform.localPosition = pos;
        });
    }
}
