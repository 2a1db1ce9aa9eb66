using UnityEngine;

/// <summary>
/// Floats a won score 40 units away from its seat over one second: up for the near seats (views
/// 0 and 1), down for the far ones. Positions are the score's local position.
/// </summary>
public class ActionScore : MyActionInterval {

	Vector2 start_;
	Vector2 end_;

	public ActionScore( Vector2 position, int view_chair_id, int score ) : base(1.0f){
		start_ = position;
		end_ = position + new Vector2( 0f, view_chair_id < 2 ? 40f : -40f );
		position_ = position;
	}

	public override void Update( float time ){
		position_ = Vector2.Lerp( start_, end_, time );
	}
}
