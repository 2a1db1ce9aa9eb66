/// <summary>
/// Instant action that runs the base start, then calls the delegate passed to its constructor.
/// </summary>
public class ActionFunc : MyActionInstant {

	public ActionFunc( SlotFunc over ){
		slot_func_ = over;
	}

	public override void Start ()
	{
		base.Start ();
		slot_func_ ();
	}

	public delegate void SlotFunc();
	private SlotFunc slot_func_;
}
