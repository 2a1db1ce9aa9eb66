using UnityEngine;

/// <summary>
/// An action that runs for duration_ seconds. Step advances elapsed_ by dt scaled by speed_ and
/// calls Update with the 0-1 fraction reached; subclasses place position_ and angle_ there.
/// angle_ is in MathFix units (5760 per turn).
/// </summary>
public class MyActionInterval : MyAction {

	protected Vector2 position_;
	protected int angle_;
	protected float duration_;
	protected float elapsed_;
	protected float speed_ = 1.0f;

	public MyActionInterval( float duration ){
		duration_ = duration;
	}

	public override void Start(){
		elapsed_ = 0.0f;
	}

	public override void Step( float dt ){
		elapsed_ += dt * speed_;
		// A zero duration finishes on the first step.
		Update( duration_ > 0.0f ? Mathf.Min( 1.0f, elapsed_ / duration_ ) : 1.0f );
	}

	public override bool IsDone(){
		return elapsed_ >= duration_;
	}

	public virtual void Update( float time ){
	}

	public Vector2 position(){ return position_; }
	public int angle(){ return angle_; }
	public float speed(){ return speed_; }
	public float elapsed(){ return elapsed_; }
	public void set_position( Vector2 position ){ position_ = position; }
	public void set_angle( int angle ){ angle_ = angle; }
	public void set_speed( float speed ){ speed_ = speed; }
	public void set_elapsed( float elapsed ){ elapsed_ = elapsed; }
}
