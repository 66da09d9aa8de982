// Stand-in for NGUI 2.x's tweens: a value moves from `from` to `to` over `duration` seconds of frames (Time.deltaTime),
// then onFinished and eventReceiver.SendMessage(callWhenFinished, tween) are called and the tween disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public float duration = 1f;
	public GameObject eventReceiver { get; set; }
	public string callWhenFinished;
	public OnFinished onFinished;

	float mFactor;

	/// <summary>
	/// Plays once only: this stub has no style, so unlike an NGUI tween it cannot loop or
	/// ping-pong, and with no Play(bool) to reverse it the factor only rises.
	/// </summary>
	void Update()
	{
		mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
		if (mFactor < 1f) { Sample(mFactor, false); return; }
		mFactor = 1f;
		Sample(1f, true);
		if (onFinished != null) { onFinished(this); }
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		// a callback may have started the tween again
		if (mFactor >= 1f) { enabled = false; }
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) { val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); }
		else if (method == Method.EaseOut) { val = Mathf.Sin(0.5f * Mathf.PI * val); }
		else if (method == Method.EaseInOut) { val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI); }
		OnUpdate(val, isFinished);
	}

	/// <summary>Back to the start: the value shows `from` and the tween runs again when enabled.</summary>
	public void Reset()
	{
		mFactor = 0f;
		Sample(0f, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) { comp = go.AddComponent<T>(); }
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}

	protected static T Begin<T>(GameObject go, float duration, System.Action<T> setup) where T : UITweener
	{
		T comp = Begin<T>(go, duration);
		setup(comp);
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget mWidget;

	/// <summary>The alpha of the widget on this object or below it.</summary>
	public float alpha
	{
		get { if (mWidget == null) { mWidget = GetComponentInChildren<UIWidget>(); } return mWidget != null ? mWidget.alpha : 0f; }
		set { if (mWidget == null) { mWidget = GetComponentInChildren<UIWidget>(); } if (mWidget != null) { mWidget.alpha = value; } }
	}

	protected override void OnUpdate(float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		return Begin<TweenAlpha>(go, duration, c => { c.from = c.alpha; c.to = alpha; });
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = from * (1f - factor) + to * factor; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		return Begin<TweenPosition>(go, duration, c => { c.from = c.transform.localPosition; c.to = pos; });
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = from * (1f - factor) + to * factor; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		return Begin<TweenScale>(go, duration, c => { c.from = c.transform.localScale; c.to = scale; });
	}
}
