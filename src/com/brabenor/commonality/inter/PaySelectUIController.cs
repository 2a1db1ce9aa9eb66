/*
 * Controller for choosing a payment method. SetSelectItem stores the item and its completion
 * callback and lets the view label them. A later Pay event sends the stored values, together with
 * the chosen pay type, to the request layer and then hides the view. SetSelectItem has to run
 * before Pay, because Pay uses whatever item was stored last.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.commonality.protocol;
using com.brabenor.platform;

namespace com.brabenor.commonality.inter
{
    public class PaySelectUIController : UIControllerM<PaySelectUIView, UICommonality>
    {
        private PayloadPayItemList.PayItem item;
        private Commonality.OnPayOver on_pay_over;

        public PaySelectUIController(PaySelectUIView view, UICommonality manager)
            : base(view, manager)
        {
            view.SetEventDelegate<PaySelectUIView.Event>(OnPayEvent);
        }

        private void OnPayEvent(PaySelectUIView.Event evt, params object[] objs)
        {
            switch (evt)
            {
                case PaySelectUIView.Event.Close:
                    {

                    }
                    break;
                case PaySelectUIView.Event.Pay:
                    {
                        // objs[0] is the 1 or 2 that the view attaches for its first or second pay
                        // button.
                        int payType = (int)objs[0];
                        // Uses the item and callback from the latest SetSelectItem call, not
                        // anything carried in the event.
                        GetManager().GetRequest().RequestBuyItem(item, payType, on_pay_over);
                        Hide();
                    }
                    break;
            }
        }

        public void SetSelectItem(PayloadPayItemList.PayItem item, Commonality.OnPayOver on_pay_over, PlatformPayType type)
        {
            this.item = item;
            this.on_pay_over = on_pay_over;

            GetView().SetSelectItem(item,type);
        }

        void Update()
        {
        }
    }
}
