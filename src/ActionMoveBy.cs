using UnityEngine;

/// <summary>
/// Moves by delta from start over its duration.
/// </summary>
public class ActionMoveBy : ActionMoveTo {

	public ActionMoveBy( float duration, Vector2 start, Vector2 delta ) : base(duration, start, start + delta){
	}
}
