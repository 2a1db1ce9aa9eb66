/// <summary>
/// Turns by delta MathFix units on every step, starting at angle, and never finishes.
/// </summary>
public class ActionRorateRepeatForever : MyActionInterval {

	int delta_;

	public ActionRorateRepeatForever( int angle, int delta ) : base(0.0f){
		angle_ = angle;
		delta_ = delta;
	}

	public override void Step( float dt ){
		angle_ = (angle_ + delta_) % 5760;
	}

	public override bool IsDone(){
		return false;
	}
}
