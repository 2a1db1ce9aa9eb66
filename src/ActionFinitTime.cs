/// <summary>
/// Base of the instant actions; a duration of 0 makes IsDone true from the start.
/// </summary>
public class ActionFinitTime : MyActionInterval {

	public ActionFinitTime( float duration ) : base(duration){
	}
}
