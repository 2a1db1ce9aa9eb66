/*
 * Relays the VIP panel's button events to the shared manager, and forwards server replies and show
 * or animation calls back to the panel. Close hides the dialog, tells the UI helper to close the
 * VIP action and plays a sound. Get sends a gift request, and Store hides the dialog, opens the
 * store at page 0 and records an analytics event. When the gift reply arrives, the panel is
 * updated before the VIP action is closed.
 */
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.commonality.inter;
using com.brabenor.commonality.protocol;
using com.brabenor.commonality;

public class UIVIPBuyController : UIControllerM<UIVIPBuyPanel, UICommonality>
{
	private List<PayloadVipState.PayloadVipList> list_temp = new List<PayloadVipState.PayloadVipList>();

	private int[] vip_state;

	private int vip_now;

	private int vip_max;

	private int to_charge;

	private int vip_temp = 1;
	
	public UIVIPBuyController(UIVIPBuyPanel view, UICommonality manager)
		:base(view, manager)
	{
		GetView().init();
		// init runs first so the panel's buttons have click handlers, then this delegate receives
		// every event the panel raises through CallEvent.
		view.SetEventDelegate<UIVIPBuyPanel.Event>(OnVIPEvent);
	}

	private void OnVIPEvent(UIVIPBuyPanel.Event evt, params object[] objs)
	{
		switch (evt)
		{
			case UIVIPBuyPanel.Event.Close:
				Hide();
				GetManager().GetUIUtil().Close(CommonalityAction.VIP);
                GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, (int)SoundGroupNormal.CashIn_Fail);
				break;
			case UIVIPBuyPanel.Event.Get:
				// objs[0] is the zero-based page index that the panel's OnGet sends (its vip_temp
				// - 1), not the level itself. This local hides the field of the same name.
				int vip_temp = (int)objs[0] ;
				GetManager().GetRequest().RequestApplyVipGift(vip_temp);
				break;
			case UIVIPBuyPanel.Event.Store:
				Hide();
				GetManager().GetUIUtil().ShowStore(0);
				YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Vip_Store);
				break;
			default:
				break;
		}
		
	}
	//从server获得响应之后，通知界面更新领取状态
	public void ResponseApplyVipGift(List<object> states)
	{
		// The view copies the new claim states and hides itself before the VIP action is closed.
		GetView().ResponseApplyVipGift(states);
		GetManager().GetUIUtil().Close(CommonalityAction.VIP);
	}

	public void PlayAnim()
	{
		GetView().PlayAnim();
	}

	public void ShowPanel(PayloadGameInfo info)
	{
		GetView().ShowPanel(info);
	}
}
