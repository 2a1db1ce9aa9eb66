/// <summary>
/// Fades from fully opaque to transparent over its duration.
/// </summary>
public class ActionFadeOut : MyActionInterval {

	float alpha_ = 1.0f;

	public ActionFadeOut( float duration ) : base(duration){
	}

	public override void Update( float time ){
		alpha_ = 1.0f - time;
	}

	public float alpha(){ return alpha_; }
}
