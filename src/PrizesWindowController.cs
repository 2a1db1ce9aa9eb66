/*
 * Turns the prize window's events into feedback for the user. Success shows a completion hint,
 * clears the connect indicator and updates the race result button if it exists. Failed shows a
 * retry hint. Operation shows a lasting prompt to enter the address on the phone within 3 minutes,
 * which matches the window's 180-second timeout.
 */
using com.brabenor.commonality;
using com.brabenor.commonality.inter;
using com.brabenor.ui;
using UnityEngine;

public class PrizesWindowController : UIControllerM<PrizesWindow, UICommonality> {
	TimerHandle tmp = new TimerHandle ();

	public PrizesWindowController(PrizesWindow view, UICommonality manager) : base(view, manager)
	{
		view.SetEventDelegate<PrizesWindow.Event>(OnEvent);
	}

	private void OnEvent(PrizesWindow.Event evt, params object[] objs)
	{
		switch (evt)
		{
            case PrizesWindow.Event.Success:
                GetManager().ShowHint("地址输入完成，客服会在3个工作日内联系您");
		        UICommonality.instance.ShowConnect (false, string.Empty);
                if (RaceUIView.instace.View_result_button != null)
                {
                    RaceUIView.instace.View_result_button.HideRaceAwardAndIsReceived(false, 1);
                }
                break;
		    case PrizesWindow.Event.Failed:
		        GetManager().ShowHint("输出超时，请重新领取");
		        UICommonality.instance.ShowConnect (false, string.Empty);
		        break;  
		    case PrizesWindow.Event.Operation:
		        UICommonality.instance.ShowLongConnect ("请在手机端3分钟内输入地址信息。。。");
		        break;
		}
	}


}
