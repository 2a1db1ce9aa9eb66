using UnityEngine;

/// <summary>
/// Scales from 1 on every axis to (sx, sy, sz) over its duration.
/// </summary>
public class ActionScaleTo : MyActionInterval {

	Vector3 end_;
	Vector3 scale_ = Vector3.one;

	public ActionScaleTo( float duration, float sx, float sy, float sz ) : base(duration){
		end_ = new Vector3( sx, sy, sz );
	}

	public override void Update( float time ){
		scale_ = Vector3.Lerp( Vector3.one, end_, time );
	}

	public Vector3 scale(){ return scale_; }
}
