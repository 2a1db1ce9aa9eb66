/// <summary>
/// Instant action that runs the base start, then calls the delegate passed to its constructor.
/// </summary>
public class ActionFunc2 : MyActionInstant {

	public ActionFunc2( SlotFunc2 slot ){
		slot_func_ = slot;
	}

	public delegate void SlotFunc2();
	private SlotFunc2 slot_func_;

	public override void Start ()
	{
		base.Start ();
		slot_func_ ();
	}

}
