/*
 * First-purchase gift view: raises Pay and Close events for its two buttons, ignoring them while
 * the opening animation plays. It maps the server's first-pay state to the pay button's
 * visibility. The back key is polled every frame and treated as a close.
 */
using UnityEngine;
using com.brabenor.commonality.protocol;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
    public class FirstGiftUIView : UIViewM
    {
        [SerializeField]
        GameObject btn_pay;
        [SerializeField]
        GameObject btn_close;
        [SerializeField]
        UIPlayAnimationController anim_ctl;
        IUIUtil imp;
        public enum Event
        {
            Close = 0,
            Pay = 1,
        }
        public FirstGiftUIView()
        {

        }
        /// <summary>
        /// No null checks: both buttons and anim_ctl must be assigned in the prefab.
        /// </summary>
        void Start()
        {
            UITool.RegistClickFun(btn_pay, OnPay);
            UITool.RegistClickFun(btn_close, OnClose);
        }

        public void closeBox()
        {
            this.OnClose(btn_close);
        }
        void OnPay(GameObject go)
        {
            if (anim_ctl.Playing() == false)
            {
                CallEvent(Event.Pay);
            }
        }
        void OnClose(GameObject go)
        {
            if (anim_ctl.Playing() == false)
            {
                CallEvent(Event.Close);
            }
        }

        void Update()
        {
            // Back goes through closeBox and OnClose, so it is also ignored while the animation
            // plays.
            if (GamePadUtils.IsBackKeyDown())
            {
                this.closeBox();
            }
        }

        internal void BindCommonality(IUIUtil imp)
        {
            this.imp = imp;
        }

        public void SetFirstGift(bool is_quickPay,PayloadFirstPayQuery payload, bool exchange_enabele)
        {
            PayloadUserMoney money = payload.content;
            // payload.state is an integer cast to FirstPayState; values outside the named cases
            // fall to default.
            FirstPayState state=(FirstPayState)payload.state;
            switch (state) 
            {
                case FirstPayState.NotPayed:
                    btn_pay.SetActive(true);
                    break;
                // Payed leaves the pay button as it already was; only NotPayed shows it and any
                // other state hides it.
                case FirstPayState.Payed:
                    break;
                default:
                    btn_pay.SetActive(false);
                    break;
            }
        }

        internal void PlayAnim()
        {
            Show();
            anim_ctl.Play(true, false);
        }

        internal void SetFirstGift(bool result)
        {
            // Called after a successful purchase so the pay button cannot be pressed again.
            if (result == true)
            {
                btn_pay.SetActive(false);
            }
        }
    }
}
