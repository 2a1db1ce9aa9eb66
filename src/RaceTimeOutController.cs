/*
 * Connects the race time-out view to the shared UI manager; PlayAnim just shows the view.
 */
using com.brabenor.commonality;
using com.brabenor.commonality.inter;
using com.brabenor.ui;

public class RaceTimeOutController : UIControllerM<RaceTimeOutView, UICommonality> {
	public RaceTimeOutController(RaceTimeOutView view, UICommonality manager) : base(view, manager)
	{
		view.SetEventDelegate<RaceTimeOutView.Event>(OnEvent);
	}
	
	private void OnEvent(RaceTimeOutView.Event evt, params object[] objs)
	{
		// Empty because RaceTimeOutView.Event has no members.
		switch (evt)
		{
		}
	}

	public void PlayAnim()
	{
		GetView().Show();
	}
}
