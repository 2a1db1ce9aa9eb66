using UnityEngine;

/// <summary>
/// Defines size of the content "inset" from the view border.
/// </summary>
[System.Serializable]
public class UniWebViewEdgeInsets {
	/// <summary>
	/// The top inset, measured as a distance in pixel.
	/// </summary>
	public int top;
	/// <summary>
	/// The left inset, measured as a distance in pixel.
	/// </summary>
	public int left;
	/// <summary>
	/// The bottom inset, measured as a distance in pixel.
	/// </summary>
	public int bottom;
	/// <summary>
	/// The right inset, measured as a distance in pixel.
	/// </summary>
	public int right;

	/// <summary>
	/// Default constructor
	/// </summary>
	public UniWebViewEdgeInsets (int aTop, int aLeft, int aBottom, int aRight)
	{
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}

	public override int GetHashCode()
	{
		// The hash uses only the sum of the four insets, so (1,2,3,4) and (4,3,2,1) share a hash;
		// Equals still tells them apart.
		return (top + left + bottom + right).GetHashCode();
	}

	public override bool Equals(object obj)
	{
		// Requires an exact type match, so an instance of a derived type never equals a base
		// instance.
		if (obj == null || GetType() != obj.GetType()) {
			return false;
		} else {
			UniWebViewEdgeInsets objInsets = (UniWebViewEdgeInsets)obj;
			return (top == objInsets.top && left == objInsets.left && bottom == objInsets.bottom && right == objInsets.right);
		}
	}

	static public bool operator == (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2)
	{
		// Compares the four inset values through Equals, not references.
		if (object.ReferenceEquals(inset1, null)) {
			return object.ReferenceEquals(inset2, null);
		}
		return inset1.Equals(inset2);
	}

	static public bool operator != (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2)
	{
		return !(inset1 == inset2);
	}
}
