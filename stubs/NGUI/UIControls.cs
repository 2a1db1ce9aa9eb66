// Headless stand-in for NGUI: controls (buttons, toggle, input, popup list, progress bar/slider/scroll bar, play-animation/sound).
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.gray;

	protected State mState = State.Normal;
	protected Color mDefaultColor;
	protected UIWidget mWidget;
	bool mInit;

	public State state { get { return mState; } }

	void Init()
	{
		if (mInit) return;
		mInit = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null) mDefaultColor = mWidget.color;
	}

	protected virtual void Awake() { Init(); }

	/// <summary>
	/// Sets the colour at once, whatever instant says. NGUI's UIButtonColor fades to it with a
	/// TweenColor unless instant is true.
	/// </summary>
	public virtual void SetState(State state, bool instant)
	{
		Init();
		mState = state;
		if (mWidget == null) return;
		mWidget.color = state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : mDefaultColor;
	}

	protected virtual void OnHover(bool isOver) { if (enabled && mState != State.Disabled) SetState(isOver ? State.Hover : State.Normal, false); }
	protected virtual void OnPress(bool isPressed) { if (enabled && mState != State.Disabled) SetState(isPressed ? State.Pressed : (UICamera.hoveredObject == gameObject ? State.Hover : State.Normal), false); }
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled { get { return enabled && UICamera.ColliderOn(gameObject); } }

	protected virtual void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>
/// This class is empty in this stub. NGUI's UIButtonScale scales its target on hover and press.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
}

/// <summary>
/// This class is empty in this stub. NGUI's UIPlaySound plays an audio clip when its trigger fires.
/// </summary>
public class UIPlaySound : MonoBehaviour
{
}

// Plays a clip on the target Animation (which samples nothing headless) and runs onFinished once
// the clip's length has passed; with no target Animation (no scene data) the length is 0.
public class UIPlayAnimation : MonoBehaviour
{
	public Animation target;
	public string clipName;
	public bool resetOnPlay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mActivated;
	bool mPlaying;
	bool mForward;
	float mRemain;

	public void Play(bool forward) { Play(forward, false); }

	public void Play(bool forward, bool onlyIfDifferent)
	{
		if (target == null) target = GetComponentInChildren<Animation>();
		if (target != null && !target.gameObject.activeInHierarchy) return;
		if (onlyIfDifferent) { if (mActivated == forward) return; mActivated = forward; }
		float len = 0f;
		if (target != null)
		{
			if (string.IsNullOrEmpty(clipName)) target.Play(); else target.Play(clipName);
			AnimationClip clip = target.clip;
			if (clip != null && (string.IsNullOrEmpty(clipName) || clip.name == clipName)) len = clip.length;
		}
		if (resetOnPlay || !mPlaying) mRemain = len;
		else if (forward != mForward) mRemain = Mathf.Max(0f, len - mRemain);
		mForward = forward;
		mPlaying = true;
		enabled = true;
	}

	void Update()
	{
		if (!mPlaying) return;
		mRemain -= RealTime.deltaTime;
		if (mRemain > 0f) return;
		mPlaying = false;
		if (target != null) target.Stop();
		EventDelegate.Execute(onFinished);
	}
}

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> list = new List<UIToggle>();

	public int group;
	[SerializeField] bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set { if (group == 0 || value) Set(value); }
	}

	/// <summary>
	/// Sets the flag and turns off the other toggles in the group, and nothing more. NGUI's
	/// UIToggle also runs onChange and shows or hides its check sprite.
	/// </summary>
	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
			foreach (UIToggle t in list.ToArray()) if (t != this && t.group == group) t.Set(false);
		mIsActive = state;
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
	void OnClick() { if (enabled && UICamera.ColliderOn(gameObject)) value = !value; }
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public int characterLimit;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField] protected string mValue = "";
	protected string mDefaultText;

	// The label's own text, shown while the value is empty.
	public string defaultText { get { if (mDefaultText == null) mDefaultText = label != null ? label.text : ""; return mDefaultText; } }

	// The label is the one set in the scene, else the first under the input, else a new one, as NGUI's input widget carries.
	protected virtual void Awake()
	{
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (label == null) { var go = new GameObject("Label"); go.transform.SetParent(transform, false); label = go.AddComponent<UILabel>(); }
	}

	public string value
	{
		get { return mValue; }
		set
		{
			string s = value ?? "";
			if (characterLimit > 0 && s.Length > characterLimit) s = s.Substring(0, characterLimit);
			if (mValue == s) return;
			mValue = s;
			UpdateLabel();
		}
	}

	// Enter pressed in the field.
	public void Submit() { EventDelegate.Execute(onSubmit); }

	public void UpdateLabel()
	{
		if (label == null) return;
		string d = defaultText;
		label.text = mValue.Length == 0 ? d : mValue;
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	[SerializeField] string mSelectedItem;

	public bool isOpen { get; private set; }

	public string value
	{
		get { return mSelectedItem; }
		set { mSelectedItem = value; isOpen = false; }
	}

	public void Show() { if (enabled && gameObject.activeInHierarchy && items.Count > 0) isOpen = true; }
	public void Clear() { items.Clear(); }
	public void AddItem(string text) { items.Add(text); }
}

public class UIProgressBar : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	[SerializeField] protected float mValue = 1f;

	public float alpha
	{
		get { return foregroundWidget != null ? foregroundWidget.alpha : backgroundWidget != null ? backgroundWidget.alpha : 1f; }
		set
		{
			if (foregroundWidget != null) foregroundWidget.alpha = value;
			if (backgroundWidget != null) backgroundWidget.alpha = value;
		}
	}

	public float value
	{
		get { return mValue; }
		set
		{
			// Only stores the clamped value and runs onChange. NGUI's UIProgressBar also resizes
			// or fills the foreground widget to match.
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
	[SerializeField] protected float mSize = 1f;

	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}
