/// <summary>
/// Instant action that runs the base start, then calls the delegate passed to its constructor.
/// </summary>
public class ActionFunc1 : MyActionInstant {

	public ActionFunc1( SlotFunc1 over ){
		slot_func_ = over;
	}

	public override void Start ()
	{
		base.Start ();
		slot_func_ ();
	}

	public delegate void SlotFunc1();
	private SlotFunc1 slot_func_;
}
