/// <summary>
/// Zero-duration action whose Step ignores dt and always calls Update with 1.0.
/// </summary>
public class MyActionInstant : ActionFinitTime {

	public MyActionInstant() : base(0.0f){
	}

	public override void Dispose ()
	{	
		base.Dispose ();
	}

	public override void Step( float dt ){
		Update (1.0f);
	}
}
