/// <summary>
/// Runs its actions one after another from start_index, starting each as its turn comes and
/// showing the running action's position and angle; done when the last one is.
/// </summary>
public class ActionSequence : MyActionInterval {

	MyActionInterval[] actions_;
	int index_;
	bool started_;

	public ActionSequence( MyActionInterval first, MyActionInterval second, int start_index ) : base(0.0f){
		actions_ = new MyActionInterval[]{ first, second };
		index_ = start_index;
		Follow();
	}

	void Follow(){
		position_ = actions_[index_].position();
		angle_ = actions_[index_].angle();
	}

	public override void Start(){
		base.Start();
		started_ = false;
	}

	public override void Step( float dt ){
		elapsed_ += dt * speed_;
		if( !started_ ){
			started_ = true;
			actions_[index_].Start();
		}
		actions_[index_].Step( dt * speed_ );
		Follow();
		// The next action starts only once this one has placed the sequence at its end, so an
		// instant callback sees the final position.
		while( actions_[index_].IsDone() && index_ < actions_.Length - 1 ){
			index_++;
			actions_[index_].Start();
			Follow();
		}
	}

	public override bool IsDone(){
		return index_ == actions_.Length - 1 && started_ && actions_[index_].IsDone();
	}

	public override void Dispose(){
		foreach( MyActionInterval action in actions_ ){
			action.Dispose();
		}
		base.Dispose();
	}
}
