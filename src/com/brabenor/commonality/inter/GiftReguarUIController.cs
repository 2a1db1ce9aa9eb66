/*
 * Controller for the timed gift dialog. It forwards the payload and whether the player has the
 * guizu status to the view, together with the static isShield flag set by IsShieldSelectForPhone.
 * Both claim events send the same RequestGiftReguar call. PayRich hides this dialog and opens the
 * Guizu dialog instead. Close closes with CommonalityAction.None, the same action PlayAnim reports
 * as open.
 */
using System;
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.commonality.protocol;

namespace com.brabenor.commonality.inter
{
    [System.Serializable]
    public class GiftReguarUIController : UIControllerM<GiftReguarUIView, UICommonality>
    {
        [SerializeField]
        static bool isShield = false;

        PayloadGiftReguarInfo reguar_info_temp;

        public GiftReguarUIController(GiftReguarUIView view, UICommonality manager) : base(view, manager)
        {
            view.SetEventDelegate<GiftReguarUIView.Event>(OnGiftReguarEvent);
        }


        void OnGiftReguarEvent(GiftReguarUIView.Event evt, params object[] objs)
        {
            switch (evt)
            {
                case GiftReguarUIView.Event.Get:
                    GetManager().GetRequest().RequestGiftReguar();
                    break;
                case GiftReguarUIView.Event.GetRich:
                    GetManager().GetRequest().RequestGiftReguar();
                    break;
                case GiftReguarUIView.Event.PayRich:
                    Hide();
                    GlobalUI.instance.OpenCommonalityUI(CommonalityAction.Guizu);
                    YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Game_GetMoney_Guizu);
                    break;
                case GiftReguarUIView.Event.Close:
                    Hide();
                    GetManager().GetUIUtil().Close(CommonalityAction.None);
                    GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                    break;
            }
        }


        public void PlayAnim()
        {
            GetView().PlayAnim();
            GetManager().GetUIUtil().OnUIViewState(true, CommonalityAction.None);
        }

        internal void SetData(PayloadGiftReguarInfo payload, bool isGuizu)
        {
            GetView().SetData(payload, isGuizu, isShield);
        }

        public static void IsShieldSelectForPhone(string code)
        {
            // Only the exact string 1 clears shielding; any other code, including null, turns it
            // on and so keeps the view's QR code hidden.
            if ("1".Equals(code))
            {
                isShield = false;
            }
            else
            {
                isShield = true;
            }
        }
    }
}
