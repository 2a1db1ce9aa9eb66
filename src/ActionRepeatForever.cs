/*
 * Wraps another action and restarts it each time it finishes, so it keeps running until Stop is
 * called.
 */
using UnityEngine;

public class ActionRepeatForever : MyAction {

	bool stop_;
	MyAction action_;

	public ActionRepeatForever( MyAction action ){
		stop_ = false;
		action_ = action;
	}

	public override void Dispose ()
	{
		if( action_ != null ){
			action_.Dispose();
		}
		base.Dispose ();
	}

	public override bool IsDone(){
		return stop_;
	}

	public override void Start ()
	{
		base.Start ();
		action_.Start ();
	}

	public override void Stop ()
	{	
		action_.Stop ();
		stop_ = true;
	}

	public override void Step( float dt ){
		action_.Step (dt);
		// A finished inner action is stopped and restarted within the same step.
		if (action_.IsDone()) {
			action_.Stop();
			action_.Start();
		}
	}
}
