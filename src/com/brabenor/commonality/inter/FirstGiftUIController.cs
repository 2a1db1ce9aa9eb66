/*
 * Controller for the first-purchase gift popup. PlayAnim opens it, reports the open state to the
 * UI util and turns on the ChaoJiLiBaoAnNiu guide arrow; the Close event reverses this. The Pay
 * event only sends the first-pay request. The popup stays open until SetFirstGift(true) arrives
 * with a successful result, which hides it, closes the action, disables the view's pay button and
 * hides the guide.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.fish.ui;
using com.brabenor.commonality.protocol;
using com.brabenor.tool;
using com.brabenor.account;

namespace com.brabenor.commonality.inter
{
    public class FirstGiftUIController : UIControllerM<FirstGiftUIView, UICommonality>
    {
        public FirstGiftUIController(FirstGiftUIView view, UICommonality manager) : base(view, manager)
        {
            view.SetEventDelegate<FirstGiftUIView.Event>(OnEvent);
        }
        void OnEvent(FirstGiftUIView.Event evt,params object[] objs)
        {
            switch(evt)
            {
                case FirstGiftUIView.Event.Close:
                        Hide();
                        GetManager().GetUIUtil().Close(CommonalityAction.FirstPay);
                        GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                        GetManager().SetGuideActive(ArrowGuideType.ChaoJiLiBaoAnNiu, false);
                        break;
                case FirstGiftUIView.Event.Pay:
                        // The text looked up under the key Quick_Pay_First is passed to the
                        // request as its argument.
                        string alipay = GetManager().GetUIUtil().GetText("Quick_Pay_First");
                        GetManager().GetRequest().RequestFirstPay(alipay);
                        YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.First_Pay);
                        break;
            }
        }

        internal void PlayAnim()
        {
            Show();
            GetView().PlayAnim();
            GetManager().GetUIUtil().OnUIViewState(true, CommonalityAction.FirstPay);
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 5);
            GetManager().SetGuideActive(ArrowGuideType.ChaoJiLiBaoAnNiu, true);
        }

        internal void SetFirstGift(bool result)
        {
            // A false result leaves the popup open and unchanged.
            if (result == true)
            {
                Hide();
                GetManager().GetUIUtil().Close(CommonalityAction.FirstPay);
                GetView().SetFirstGift(result);
                GetManager().view_guide.HideGuide(ArrowGuideType.ChaoJiLiBaoAnNiu);
            }
        }
        /// <summary>
        /// This overload only forwards the query payload to the view; it does not show or hide
        /// anything.
        /// </summary>
        public void SetFirstGift(bool is_quickPay, PayloadFirstPayQuery payload, bool exchange_enabele)
        {
            GetView().SetFirstGift(is_quickPay, payload, exchange_enabele);
        }
    }
}
