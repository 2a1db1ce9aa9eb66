/// <summary>
/// Base of every action: started once, stepped each frame with the elapsed seconds until IsDone.
/// </summary>
public abstract class MyAction {

	public virtual void Start(){
	}

	public virtual void Stop(){
	}

	public abstract void Step( float dt );

	public abstract bool IsDone();

	public virtual void Dispose(){
	}
}
