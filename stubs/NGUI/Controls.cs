// Stand-in for NGUI 2.x's input side: buttons, event listener, checkbox, slider, input, popup list, drag helpers and
// UICamera's statics. They answer the messages a touch sends (OnClick, OnPress, OnDrag, OnSelect) as NGUI does.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target { get; set; }
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnPress(bool isPressed)
	{
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) { Send(); }
	}
	void OnClick() { if (trigger == Trigger.OnClick) { Send(); } }
	void OnDoubleClick() { if (trigger == Trigger.OnDoubleClick) { Send(); } }

	void Send()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) { return; }
		if (target == null) { target = gameObject; }
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIButton : MonoBehaviour { }

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	public bool isEnabled
	{
		get { Collider col = collider; return col != null && col.enabled; }
		set { Collider col = collider; if (col != null && col.enabled != value) { col.enabled = value; UpdateImage(); } }
	}

	void Awake() { if (target == null) { target = GetComponentInChildren<UISprite>(); } }
	void OnEnable() { UpdateImage(); }

	void UpdateImage()
	{
		if (target != null && !string.IsNullOrEmpty(normalSprite)) { target.spriteName = normalSprite; target.MakePixelPerfect(); }
	}
	void OnHover(bool isOver)
	{
		if (isEnabled && target != null) { target.spriteName = isOver ? hoverSprite : normalSprite; target.MakePixelPerfect(); }
	}
	void OnPress(bool pressed)
	{
		if (!isEnabled || target == null) { return; }
		if (pressed) { target.spriteName = pressedSprite; target.MakePixelPerfect(); }
		else { UpdateImage(); }
	}
}

public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget { get; set; }
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	Vector3 mScale;
	bool mStarted;

	void Start()
	{
		if (mStarted) { return; }
		mStarted = true;
		if (tweenTarget == null) { tweenTarget = transform; }
		mScale = tweenTarget.localScale;
	}
	void OnPress(bool isPressed)
	{
		if (!enabled) { return; }
		Start();
		TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : mScale).method = UITweener.Method.EaseInOut;
	}
}

/// <summary>Turns the messages that reach an object into delegate calls: UIEventListener.Get(go).onClick = ...</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public VoidDelegate onDoubleClick;
	public BoolDelegate onPress;
	public BoolDelegate onSelect;

	void OnClick() { if (onClick != null) { onClick(gameObject); } }
	void OnDoubleClick() { if (onDoubleClick != null) { onDoubleClick(gameObject); } }
	void OnPress(bool isPressed) { if (onPress != null) { onPress(gameObject, isPressed); } }
	void OnSelect(bool selected) { if (onSelect != null) { onSelect(gameObject, selected); } }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) { listener = go.AddComponent<UIEventListener>(); }
		return listener;
	}
}

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public bool startsChecked = true;
	public GameObject eventReceiver { get; set; }
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;
	public Transform radioButtonRoot { get; set; }	// a reference NGUI leaves empty on purpose: not a child of its own
	public bool optionCanBeNone;

	bool mChecked = true;
	bool mStarted;

	/// <summary>Setting it before Start only sets the starting state; afterwards a change tells eventReceiver.
	/// In a radio group (radioButtonRoot) checking one unchecks the others, and the checked one stays checked.</summary>
	public bool isChecked { get { return mChecked; } set { if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) { Set(value); } } }

	void Start()
	{
		if (eventReceiver == null) { eventReceiver = gameObject; }
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	void OnClick() { if (enabled) { isChecked = !isChecked; } }

	void Set(bool state)
	{
		if (!mStarted) { mChecked = state; startsChecked = state; return; }
		if (mChecked == state) { return; }
		if (radioButtonRoot != null && state)
		{
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true)) { if (cb != this && cb.radioButtonRoot == radioButtonRoot) { cb.Set(false); } }
		}
		mChecked = state;
		if (onStateChange != null) { onStateChange(mChecked); }
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	public Transform foreground;
	public GameObject eventReceiver { get; set; }
	public string functionName = "OnSliderChange";
	public OnValueChange onValueChange;

	float mValue = 1f;
	Vector2 mFullSize;

	/// <summary>0..1; the foreground is scaled to that part of its full width, and the change is told to the listeners.</summary>
	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (foreground != null)
			{
				if (mFullSize == Vector2.zero) { mFullSize = foreground.localScale; }
				foreground.localScale = new Vector3(mFullSize.x * val, mFullSize.y, 1f);
			}
			if (mValue == val) { return; }
			mValue = val;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
			}
			if (onValueChange != null) { onValueChange(mValue); }
		}
	}
}

public class UIInput : MonoBehaviour
{
	public delegate void OnSubmit(string inputString);

	public UILabel label;
	public GameObject eventReceiver { get; set; }
	public string functionName = "OnSubmit";
	public OnSubmit onSubmit;

	string mText = string.Empty;
	string mDefaultText;

	public bool selected { get; set; }

	/// <summary>The typed text; the label shows it, or the label's first text while it is empty.</summary>
	public string text
	{
		get { return mText; }
		set
		{
			Init();
			mText = value ?? string.Empty;
			if (label != null) { label.text = mText.Length == 0 ? mDefaultText : mText; }
		}
	}

	void Init()
	{
		if (mDefaultText != null) { return; }
		if (label == null) { label = GetComponentInChildren<UILabel>(); }
		mDefaultText = label != null ? label.text : string.Empty;
	}

	void Start() { Init(); }
	void OnSelect(bool isSelected) { selected = isSelected; }

	/// <summary>Return, while selected, submits: onSubmit, then functionName to eventReceiver (itself by default).</summary>
	void Update()
	{
		if (!selected || !Input.GetKeyDown(KeyCode.Return)) { return; }
		if (onSubmit != null) { onSubmit(mText); }
		if (eventReceiver == null) { eventReceiver = gameObject; }
		eventReceiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
		selected = false;
	}
}

public class UIPopupList : MonoBehaviour
{
	public delegate void OnSelectionChange(string item);

	public List<string> items = new List<string>();
	public OnSelectionChange onSelectionChange;

	string mSelectedItem;

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) { return; }
			mSelectedItem = value;
			if (onSelectionChange != null) { onSelectionChange(mSelectedItem); }
		}
	}

	/// <summary>With nothing chosen yet, the first item is chosen at the start.</summary>
	void Start()
	{
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0) { selection = items[0]; }
	}
}

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	/// <summary>What the last touch hit, and that touch; the host's touches have no screen position.</summary>
	public static RaycastHit lastHit;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static Camera currentCamera;

	/// <summary>The scene's UI camera (this component beside a Camera) is the one that takes the touches.</summary>
	void Awake() { currentCamera = GetComponent<Camera>(); }

	/// <summary>A touch pressed on FROM, dragged and released on TO, as NGUI sends it: OnPress(true) and OnDrag (by the
	/// distance from FROM to TO) to FROM; on release TO is the last hit, gets OnDrop(FROM), and FROM gets OnPress(false).</summary>
	public static void Drag(GameObject from, GameObject to)
	{
		from.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		from.SendMessage("OnDrag", (Vector2)(to.transform.position - from.transform.position), SendMessageOptions.DontRequireReceiver);
		lastHit = new RaycastHit { collider = to.GetComponent<Collider>(), point = to.transform.position };
		to.SendMessage("OnDrop", from, SendMessageOptions.DontRequireReceiver);
		from.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIDragObject : MonoBehaviour
{
	public enum DragEffect { None, Momentum, MomentumAndSpring }

	public Transform target { get; set; }
	public Vector3 scale = Vector3.one;
	public float momentumAmount = 35f;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;

	/// <summary>Moves the target by the drag, scaled on each axis.</summary>
	void OnDrag(Vector2 delta)
	{
		if (enabled && target != null) { target.localPosition = target.localPosition + Vector3.Scale(delta, scale); }
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	Vector3 mStart;
	void Awake() { mStart = transform.localPosition; }

	/// <summary>Scrolls the contents back to where they started.</summary>
	public void ResetPosition() { transform.localPosition = mStart; }
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel { get; set; }

	void Start() { if (draggablePanel == null) { draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject); } }
}
