// Headless stand-in for NGUI: event plumbing (EventDelegate, UICamera, UIEventListener, UIKeyNavigation).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;
	public bool oneShot;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		MethodInfo mi = null;
		for (System.Type t = mTarget.GetType(); t != null && mi == null; t = t.BaseType)
			mi = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
		if (mi == null) { Debug.LogError("EventDelegate: " + mTarget.GetType() + " has no method " + mMethodName); return false; }
		mi.Invoke(mTarget, null);
		return true;
	}

	// The same callback, or the same method named on the same target.
	bool Same(EventDelegate o)
	{
		if (o == this) return true;
		if (o == null) return false;
		if (mCallback != null || o.mCallback != null) return mCallback != null && mCallback.Equals(o.mCallback);
		return mTarget != null && mTarget == o.mTarget && mMethodName == o.mMethodName;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot) { list.RemoveAt(i); continue; }
			}
			++i;
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		foreach (EventDelegate d in list) if (d != null && d.Same(del)) return d;
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot = false)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list) if (ev.Same(d)) return;
		ev.oneShot = oneShot;
		list.Add(ev);
	}
}

// The UI camera. Events reach objects through Notify (Unity's SendMessage); the first enabled
// UICamera turns key presses into navigation and clicks on the focused (hovered) object.
public class UICamera : MonoBehaviour
{
	public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

	public static Camera currentCamera;
	static readonly List<UICamera> list = new List<UICamera>();
	static GameObject mHover;
	static GameObject mPressed;

	public static GameObject hoveredObject
	{
		get { return mHover; }
		set
		{
			if (mHover == value) return;
			GameObject old = mHover;
			mHover = value;
			Notify(old, "OnHover", false);
			Notify(mHover, "OnHover", true);
		}
	}

	// Headless objects may carry no collider; one that exists must be enabled, as NGUI's raycasts need.
	internal static bool ColliderOn(GameObject go)
	{
		Collider c = go.GetComponent<Collider>();
		Collider2D c2 = go.GetComponent<Collider2D>();
		return (c == null || c.enabled) && (c2 == null || c2.enabled);
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	void Awake() { currentCamera = GetComponent<Camera>(); }
	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	/// <summary>
	/// Handles only the submit keys and the arrow keys on the hovered object. NGUI's UICamera also
	/// raycasts mouse and touch input to find its hover and press targets.
	/// </summary>
	void Update()
	{
		if (list.Count == 0 || list[0] != this) return;
		currentCamera = GetComponent<Camera>();
		GameObject go = mHover;
		if (go != null && go.activeInHierarchy)
		{
			if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.JoystickButton0)) { mPressed = go; Notify(go, "OnPress", true); }
			KeyCode[] dirs = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow };
			foreach (KeyCode k in dirs) if (Input.GetKeyDown(k)) Notify(go, "OnNavigate", k);
		}
		if ((Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.JoystickButton0)) && mPressed != null) Release();
	}

	// The submit key went up: the object it pressed gets its release and its click.
	static void Release()
	{
		GameObject pressed = mPressed;
		mPressed = null;
		Notify(pressed, "OnPress", false);
		Notify(pressed, "OnClick", null);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public VoidDelegate onDragOut;
	public BoolDelegate onPress;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDragOut(GameObject draggedObject) { if (onDragOut != null) onDragOut(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

// Moves the focus (UICamera.hoveredObject) along explicit links when a direction key is pressed.
public class UIKeyNavigation : MonoBehaviour
{
	public bool startsSelected;
	public GameObject onUp;
	public GameObject onDown;
	public GameObject onLeft;
	public GameObject onRight;

	bool mStarted;

	protected virtual void OnEnable() { if (mStarted) Start(); }

	// Takes the focus when it starts (or is enabled again) with startsSelected, unless its collider is off.
	protected virtual void Start()
	{
		mStarted = true;
		if (startsSelected && UICamera.ColliderOn(gameObject)) UICamera.hoveredObject = gameObject;
	}

	public virtual void OnNavigate(KeyCode key)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		GameObject go = null;
		switch (key)
		{
			case KeyCode.UpArrow: go = onUp; break;
			case KeyCode.DownArrow: go = onDown; break;
			case KeyCode.LeftArrow: go = onLeft; break;
			case KeyCode.RightArrow: go = onRight; break;
		}
		// Follows only the explicit link. NGUI's UIKeyNavigation falls back to the nearest object
		// in that direction when the link is empty.
		if (go != null && go.activeInHierarchy) UICamera.hoveredObject = go;
	}
}
