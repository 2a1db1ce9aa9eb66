using UnityEngine;

/// <summary>
/// Flies a bullet in a straight line for ever, bouncing off the edges of the 1280x720 view. The
/// angle is the turret's, which is a quarter turn (1440) ahead of the heading, so the bullet
/// moves along (Sin, -Cos) of it; a bounce mirrors that angle.
/// </summary>
public class ActionBulletMove : MyActionInterval {

	float bullet_speed_;

	public ActionBulletMove( Vector2 position, int angle, float bullet_speed ) : base(0.0f){
		position_ = position;
		angle_ = angle;
		bullet_speed_ = bullet_speed;
	}

	public override void Step( float dt ){
		elapsed_ += dt * speed_;
		float d = bullet_speed_ * dt * speed_;
		position_.x += d * MathFix.Sin( angle_ );
		position_.y -= d * MathFix.Cos( angle_ );
		if( position_.x < 0f || position_.x > 1280f ){
			position_.x = Mathf.Clamp( position_.x, 0f, 1280f );
			angle_ = 5760 - angle_;
		}
		if( position_.y < 0f || position_.y > 720f ){
			position_.y = Mathf.Clamp( position_.y, 0f, 720f );
			angle_ = 2880 - angle_;
		}
		angle_ = ((angle_ % 5760) + 5760) % 5760;
	}

	public override bool IsDone(){
		return false;
	}
}
