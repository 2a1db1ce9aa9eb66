// Headless stand-in for NGUI: helpers (NGUIMath, NGUIText, RealTime) and UISpriteAnimation.
using System.Collections.Generic;
using UnityEngine;

public static class NGUIMath
{
	// Bounds of the active widgets under trans, in world space.
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans) { return Calculate(trans, null); }

	// Bounds of the active widgets under trans, in trans's own space.
	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return Calculate(trans, trans); }

	static Bounds Calculate(Transform trans, Transform relativeTo)
	{
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		if (trans == null) return b;
		foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (Vector3 c in w.localCorners)
			{
				Vector3 p = w.transform.TransformPoint(c);
				if (relativeTo != null) p = relativeTo.InverseTransformPoint(p);
				if (any) b.Encapsulate(p); else { b = new Bounds(p, Vector3.zero); any = true; }
			}
		}
		return b;
	}
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}

// Frame time that ignores Time.timeScale.
public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

// Shows the sprites named in mSpriteNames one after another on the UISprite beside it.
public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] protected int mFPS = 30;
	[SerializeField] protected string mPrefix = "";
	[SerializeField] protected bool mLoop = true;
	protected UISprite mSprite;
	protected float mDelta;
	protected int mIndex;
	protected bool mActive = true;
	protected List<string> mSpriteNames = new List<string>();

	public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
	public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value; RebuildSpriteList(); } } }
	public bool loop { get { return mLoop; } set { mLoop = value; } }
	public bool isPlaying { get { return mActive; } }

	protected virtual void Start() { RebuildSpriteList(); }

	protected virtual void Update()
	{
		if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0) return;
		mDelta += RealTime.deltaTime;
		float rate = 1f / mFPS;
		while (rate < mDelta)
		{
			mDelta = rate > 0f ? mDelta - rate : 0f;
			if (++mIndex >= mSpriteNames.Count)
			{
				mIndex = 0;
				mActive = mLoop;
			}
			if (mActive) SetFrame();
		}
	}

	void SetFrame()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		if (mSprite != null && mIndex < mSpriteNames.Count) mSprite.spriteName = mSpriteNames[mIndex];
	}

	// Collects the atlas's sprite names that start with namePrefix, sorted.
	public void RebuildSpriteList()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();
		if (mSprite == null || mSprite.atlas == null) return;
		foreach (UISpriteData sp in mSprite.atlas.spriteList)
			if (string.IsNullOrEmpty(mPrefix) || sp.name.StartsWith(mPrefix)) mSpriteNames.Add(sp.name);
		mSpriteNames.Sort();
	}

	public void Pause() { mActive = false; }
	public void Play() { mActive = true; }

	public void ResetToBeginning()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		SetFrame();
	}
}
