// Headless stand-in for NGUI: panels and layout (UIPanel, UIRoot, UIGrid, UITable, UIScrollView, UIDragScrollView).
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	// Clip rectangle: centre x, y, width, height.
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
}

public class UIRoot : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive;

	protected bool mReposition;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	public List<Transform> GetChildList()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || t.gameObject.activeInHierarchy) list.Add(t);
		}
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		return list;
	}

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index < list.Count ? list[index] : null;
	}

	public void AddChild(Transform trans, bool sort = true)
	{
		if (trans == null) return;
		trans.parent = transform;
		if (sort) Reposition();
	}

	// Lays out the others as if t were gone; t keeps its parent.
	public bool RemoveChild(Transform t)
	{
		List<Transform> list = GetChildList();
		if (!list.Remove(t)) return false;
		Lay(list);
		return true;
	}

	protected virtual void Start() { Reposition(); enabled = false; }
	protected virtual void Update() { if (mReposition) Reposition(); enabled = false; }

	// Lays the children out from the grid's origin, left to right then downwards (Horizontal) or
	// top to bottom then rightwards (Vertical), maxPerLine to a line (0: one line).
	public virtual void Reposition() { Lay(GetChildList()); }

	protected void Lay(List<Transform> list)
	{
		mReposition = false;
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

public class UITable : MonoBehaviour
{
	public enum Direction { Down, Up }

	public int columns;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;

	protected bool mReposition;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	protected virtual void Start() { Reposition(); enabled = false; }
	protected virtual void Update() { if (mReposition) Reposition(); enabled = false; }

	// Children in hierarchy order, columns to a row (0: one row); each cell is as wide as the
	// widest widget bounds in its column and as tall as the tallest in its row.
	public virtual void Reposition()
	{
		mReposition = false;
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (!hideInactive || t.gameObject.activeInHierarchy) list.Add(t);
		}
		int n = list.Count, cols = columns > 0 ? columns : Mathf.Max(n, 1);
		Bounds[] b = new Bounds[n];
		float[] colW = new float[cols];
		float[] rowH = new float[(n + cols - 1) / cols + 1];
		for (int i = 0; i < n; ++i)
		{
			b[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i]);
			Vector3 s = list[i].localScale;
			colW[i % cols] = Mathf.Max(colW[i % cols], b[i].size.x * s.x);
			rowH[i / cols] = Mathf.Max(rowH[i / cols], b[i].size.y * s.y);
		}
		float yOffset = 0f, xOffset = 0f;
		for (int i = 0; i < n; ++i)
		{
			Vector3 s = list[i].localScale, pos = list[i].localPosition;
			pos.x = xOffset + padding.x - b[i].min.x * s.x;
			pos.y = direction == Direction.Down ? -yOffset - padding.y - b[i].max.y * s.y : yOffset + padding.y - b[i].min.y * s.y;
			list[i].localPosition = pos;
			xOffset += colW[i % cols] + padding.x * 2f;
			if ((i + 1) % cols == 0) { xOffset = 0f; yOffset += rowH[i / cols] + padding.y * 2f; }
		}
	}
}

// Moves its content (this transform) inside the clip of its UIPanel; the start position counts as
// the top-left of the content.
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }

	public Movement movement = Movement.Horizontal;
	public float scrollWheelFactor = 0.25f;

	Vector3 mMoved = Vector3.zero;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		mMoved += relative;
		UIPanel p = panel;
		if (p != null) p.clipOffset -= new Vector2(relative.x, relative.y);
	}

	public void ResetPosition() { MoveRelative(-mMoved); }

	// One unit of wheel delta scrolls scrollWheelFactor of the clip size; positive goes back up/left.
	public void Scroll(float delta)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		UIPanel p = panel;
		Vector4 clip = p != null ? p.baseClipRegion : Vector4.zero;
		if (movement == Movement.Horizontal) MoveRelative(new Vector3(delta * scrollWheelFactor * clip.z, 0f, 0f));
		else MoveRelative(new Vector3(0f, -delta * scrollWheelFactor * clip.w, 0f));
		UpdatePosition();
	}

	// Keeps the content within its bounds: not past its start, not beyond its far end.
	public void UpdatePosition()
	{
		UIPanel p = panel;
		if (p == null) return;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform);
		Vector4 clip = p.baseClipRegion;
		float maxY = Mathf.Max(0f, b.size.y - clip.w), minX = -Mathf.Max(0f, b.size.x - clip.z);
		Vector3 target = new Vector3(Mathf.Clamp(mMoved.x, minX, 0f), Mathf.Clamp(mMoved.y, 0f, maxY), mMoved.z);
		MoveRelative(target - mMoved);
	}
}

public class UIDragScrollView : MonoBehaviour
{
}
