using UnityEngine;

/// <summary>
/// Flies a bullet straight from start to end at bullet_speed, keeping the given angle, and is
/// done on arrival.
/// </summary>
public class ActionBulletMoveTo : MyActionInterval {

	Vector2 start_;
	Vector2 end_;

	public ActionBulletMoveTo( Vector2 start, Vector2 end, int angle, float bullet_speed ) : base(Vector2.Distance( start, end ) / bullet_speed){
		start_ = start;
		end_ = end;
		position_ = start;
		angle_ = angle;
	}

	public override void Update( float time ){
		position_ = Vector2.Lerp( start_, end_, time );
	}
}
