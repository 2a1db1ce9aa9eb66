/*
 * Collects a phone number and verification code and raises Verify, MobileApply or Close for
 * whichever controller registered the event delegate. Once Verify is raised with a non-empty
 * number, Update runs a 60-second countdown that disables the code button and shows the remaining
 * time. ResetVerifyTime ends the countdown early or when time runs out. Show is hidden with new,
 * so opening the view through this type also clears both inputs.
 */
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
    public class ModifyMobileUIView : UIViewM {

        public enum Event
        {
            Close,
            Verify,
            MobileApply,
        }

        [SerializeField]
        private GameObject btn_close;
        [SerializeField]
        private UIInput input_mobile;
        [SerializeField]
        public UIInput input_verify;
        [SerializeField]
        private GameObject btn_verify;
        [SerializeField]
        private GameObject btn_apply;
        [SerializeField]
        private UILabel label_hint;
        private ModifyInfoUIView view_info;
        private com.brabenor.commonality.protocol.PayloadMallItemList.MallItem item;
        private IUIUtil imp;
        private float time_verify_send;
        /// <summary>
        /// Seconds that must pass before another code can be requested.
        /// </summary>
        private const float Duration_Verify = 60;
        private bool send_verify;

        public static GameObject lastFocusGameObject;
        void Start()
        {
            UITool.RegistClickFun(btn_close, OnClose);
            UITool.RegistClickFun(btn_apply, OnApply);
            UITool.RegistClickFun(btn_verify, OnVerify);
            ResetVerifyTime();
            UITool.SetUIInput(input_verify);
            UITool.SetUIInput(input_mobile);
        }

        void Update()
        {
            if (GamePadUtils.IsBackKeyDown())
            {
                this.CallEvent<Event>(Event.Close);
                if (lastFocusGameObject != null)
                {
                    UICamera.hoveredObject = lastFocusGameObject;
                    lastFocusGameObject = null;
                }
            }
            if (send_verify)
            {
                // Elapsed game time since the code was requested. At 12.4 s the label shows 47.6
                // formatted with f0, which is 48; past 60 s the countdown resets.
                float past = Time.time - time_verify_send;
                if (past > Duration_Verify)
                {
                    ResetVerifyTime();
                }
                else
                {
                    // Without BindCommonality the label is not updated, but the countdown still
                    // runs.
                    if (imp != null)
                    {
                        label_hint.text = string.Format(imp.GetText("Bind_Verify_Clock"), (Duration_Verify - past).ToString("f0"));
                    }
                    
                }
            }
        }
       
        private void OnApply(GameObject go)
        {
            string mobile = input_mobile.value;
            string verify = input_verify.value;
            CallEvent<Event>(Event.MobileApply, mobile, verify);
        }

        private void OnVerify(GameObject go)
        {
            string mobile = input_mobile.value;
            CallEvent<Event>(Event.Verify, mobile);
            {
                // The countdown starts whenever the number is non-empty, whatever the server
                // replies. ResponseSendVerify can reset it.
                if (!string.IsNullOrEmpty(mobile))
                {
                    send_verify = true;
                    time_verify_send = Time.time;
                    label_hint.gameObject.SetActive(true);
                    UITool.SetButtonState(btn_verify, false);
                    FocusableKeyNavigation navigation = input_mobile.gameObject.GetComponent<FocusableKeyNavigation>();
                    // With the button disabled, right navigation from the number field stays on
                    // the field. ResetVerifyTime points it back at the button.
                    navigation.onRight = input_mobile.gameObject;
                }
            }
        }

        private void OnClose(GameObject go)
        {
            this.CallEvent<Event>(Event.Close);
            if (lastFocusGameObject != null)
            {
                UICamera.hoveredObject = lastFocusGameObject;
                lastFocusGameObject = null;
            }
        }

        internal void BindCommonality(IUIUtil imp)
        {
            this.imp = imp;
        }

        internal void ResetMobile()
        {
            input_mobile.value = string.Empty;
            input_mobile.UpdateLabel();
            input_verify.value = string.Empty;
            input_verify.UpdateLabel();
        }
        public void ResetVerifyTime()
        {
            send_verify = false;
            UITool.SetButtonState(btn_verify, true);
            label_hint.gameObject.SetActive(false);
            FocusableKeyNavigation navigation = input_mobile.gameObject.GetComponent<FocusableKeyNavigation>();
            navigation.onRight = btn_verify;
        }

        internal void PlayAnim()
        {
            Show();
        }

        /// <summary>
        /// new hides UIViewM.Show rather than overriding it. The inputs are therefore cleared only
        /// when Show is called through a ModifyMobileUIView reference, as PlayAnim does.
        /// </summary>
        public new void Show()
        {
            base.Show();
            ResetMobile();
        }
    }

}
