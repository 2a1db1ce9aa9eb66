/*
 * Controls the standalone phone-binding view. It checks the number and code, asks the server for a
 * verification code or a bind, and on close hides the view and closes the ModifyPhone action
 * through the UI util. The bind reply is handled by ModifyInfoUIController.ResponseBindMobile, so
 * the number is stored in that class's static field before the request goes out.
 */
using com.brabenor.ui;
using UnityEngine;
using com.brabenor.commonality.inter;
using com.brabenor.commonality.protocol;

namespace com.brabenor.commonality.inter
{
    public class ModifyMobileUIController : UIControllerM<ModifyMobileUIView, UICommonality>
    {
        public ModifyMobileUIController(ModifyMobileUIView view, UICommonality manager)
            : base(view, manager)
        {
            view.SetEventDelegate<ModifyMobileUIView.Event>(OnEvent);
        }

        private void OnEvent(ModifyMobileUIView.Event evt, params object[] objs)
        {
            IUIUtil ui_util = GetManager().GetUIUtil();
            IComminalityRequest request = GetManager().GetRequest();
            switch (evt)
            {
                case ModifyMobileUIView.Event.Close:
                    {
                        // Both the view and the ModifyPhone action are closed here.
                        Hide();        
                        GetManager().GetUIUtil().Close(CommonalityAction.ModifyPhone);
                        GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                        break;
                    }
                case ModifyMobileUIView.Event.Verify:
                    Debug.LogWarning("ModifyMobileUIController-------Verify");
                    string mobile_verify = (string)objs[0];
                    if (string.IsNullOrEmpty(mobile_verify))
                    {
                        ui_util.ShowMessage(ui_util.GetText("Mobile_Null"));
                    }
                    else
                    {
                        // Focus moves to the code field before the code request is sent.
                        UICamera.hoveredObject = GetView().input_verify.gameObject;
                        request.RequestSendVerify(mobile_verify);
                    }
                    break;
                case ModifyMobileUIView.Event.MobileApply:
                    Debug.LogWarning("ModifyMobileModifyMobileModifyMobileModifyMobile-------MobileApply");
                    string _mobile = (string)objs[0];
                    string _verify = (string)objs[1];
                    if (string.IsNullOrEmpty(_mobile))
                    {
                        ui_util.ShowMessage(ui_util.GetText("Mobile_Null"));
                    }
                    else if (string.IsNullOrEmpty(_verify))
                    {
                        ui_util.ShowMessage(ui_util.GetText("Verify_Null"));
                    }
                    else
                    {
                        // Shared static field that ModifyInfoUIController.ResponseBindMobile reads
                        // when the reply arrives, since the reply does not carry the number.
                        ModifyInfoUIController.mobile_modify = _mobile;
                        request.RequestModifyMobile(_mobile, _verify);
                    }
                    break;
            }
        }

        internal void PlayAnim()
        {
            GetView().Show();
        }
    }
}
