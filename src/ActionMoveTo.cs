using UnityEngine;

/// <summary>
/// Moves in a straight line from start to end over its duration.
/// </summary>
public class ActionMoveTo : MyActionInterval {

	protected Vector2 start_;
	protected Vector2 end_;

	public ActionMoveTo( float duration, Vector2 start, Vector2 end ) : base(duration){
		start_ = start;
		end_ = end;
		position_ = start;
	}

	public override void Update( float time ){
		position_ = Vector2.Lerp( start_, end_, time );
	}
}
