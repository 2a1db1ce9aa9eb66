/*
 * Mediates the profile panel. It takes events from ModifyInfoUIView and its nested password and
 * mobile subviews, checks the input, stores the values it is about to submit, and sends requests
 * through the manager's request object. Replies arrive later through the Response methods, which
 * apply those stored values to the GameAccount. Each reply therefore reflects the most recent
 * submission, not data in the payload. mobile_modify is static and is also written by
 * ModifyMobileUIController, so ResponseBindMobile here can finish a bind started from either
 * screen.
 */
using com.brabenor.ui;
using UnityEngine;
using System.Collections.Generic;
using com.brabenor.account;
using com.brabenor.commonality.protocol;

namespace com.brabenor.commonality.inter
{
    public class ModifyInfoUIController : UIControllerM<ModifyInfoUIView, UICommonality> ,RequestCallback
    {
        /// <summary>
        /// Set by SetAccount. The avatar picker, ResponseModifyInfo and UpdateMobile read it, so
        /// SetAccount must come before them.
        /// </summary>
        private GameAccount account;
        /// <summary>
        /// Pending values captured when a request is sent and applied only when the matching reply
        /// reports no error.
        /// </summary>
        private string nick_name_modify;
        private string avatar_modify;
        private int sex_modify;
        /// <summary>
        /// Static so that either mobile controller can record the number whose bind reply is still
        /// pending.
        /// </summary>
        public static string mobile_modify;
        private string password_modify;
        /// <summary>
        /// Platform handle from SetAccount. ResponseBindMobile reuses it to recompute the view's
        /// account flags.
        /// </summary>
        private platform.PlatformProcess prop;

        public ModifyInfoUIController(ModifyInfoUIView view, UICommonality manager)
            : base(view, manager)
        {
            // Creates the avatar pools before any AvaterEnter event can fill them.
            GetView().Init();
            view.SetEventDelegate<ModifyInfoUIView.Event>(OnModifyEvent);
            GetView().view_password.SetEventDelegate<ModifyPasswordUIView.Event>(OnPasswordEvent);
            GetView().view_mobile.SetEventDelegate<ModifyMobileUIView.Event>(OnMobileEvent);
        }

        /// <summary>
        /// Handles the mobile subview embedded in this panel, using the same checks as
        /// ModifyMobileUIController.OnEvent.
        /// </summary>
        private void OnMobileEvent(ModifyMobileUIView.Event evt, params object[] objs)
        {
            IUIUtil ui_util = GetManager().GetUIUtil();
            IComminalityRequest request = GetManager().GetRequest();
            switch (evt)
            {
                case ModifyMobileUIView.Event.Verify:
                    Debug.LogWarning("ModifyInfoUIController-------Verify");
                    string mobile_verify = (string)objs[0];
                    if (string.IsNullOrEmpty(mobile_verify))
                    {
                        ui_util.ShowMessage(ui_util.GetText("Mobile_Null"));
                    }
                    else
                    {
                        // Moves focus to the verification-code field before the code is requested.
                        UICamera.hoveredObject = GetView().view_mobile.input_verify.gameObject;
                        request.RequestSendVerify(mobile_verify);
                    }
                    break;
                case ModifyMobileUIView.Event.MobileApply:
                    Debug.LogWarning("ModifyInfoModifyInfoModifyInfoModifyInfoModifyInfo----------MobileApply");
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
                        // Remembered for ResponseBindMobile, which does not get the number back.
                        mobile_modify = _mobile;
                        request.RequestModifyMobile(_mobile, _verify);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only result 1 resets the countdown, so a new code can be requested at once. Result 0
        /// shows nothing, and values outside 0 to 4 are ignored.
        /// </summary>
        internal void ResponseSendVerify(PayloadDictionary dic)
        {
            int result = (int)dic.Serialize()["result"];
            IUIUtil ui_util = GetManager().GetUIUtil();
            IComminalityRequest request = GetManager().GetRequest();
            switch (result)
            {
                case 0:
                    break;
                case 1:
                    GetView().view_mobile.ResetVerifyTime();
                    ui_util.ShowMessage(ui_util.GetText("Bind_Unverify_Mobile"));
                    break;
                case 2:
                    ui_util.ShowMessage(ui_util.GetText("Bind_Send_Busy"));
                    break;
                case 3:
                    ui_util.ShowMessage(ui_util.GetText("Bind_System_Error"));
                    break;
                case 4:
                    ui_util.ShowMessage(ui_util.GetText("Bind_Binded_Mobile"));
                    break;
            }
        }
        private void OnPasswordEvent(ModifyPasswordUIView.Event evt, params object[] objs)
        {
            IUIUtil ui_util = GetManager().GetUIUtil();
            IComminalityRequest request = GetManager().GetRequest();
            switch (evt)
            {
                case ModifyPasswordUIView.Event.ModifyPassword:
                    // An empty password is rejected before the confirmation is compared.
                    string pasword = (string)objs[0];
                    string confirm = (string)objs[1];
                    if (string.IsNullOrEmpty(pasword))
                    {
                        ui_util.ShowMessage(ui_util.GetText("Password_Null"));
                    }
                    else if (pasword != confirm)
                    {
                        ui_util.ShowMessage(ui_util.GetText("Password_Confirm"));
                    }
                    else
                    {
                        // Kept until ResponseModifyPassword, which stores it in AccountManager
                        // only on success.
                        password_modify = pasword;
                        request.RequestModifyPassword(pasword);
                    }
                    break;
            }
        }

        private void OnModifyEvent(ModifyInfoUIView.Event evt, params object[] objs)
        {
            IUIUtil ui_util = GetManager().GetUIUtil();
            IComminalityRequest request = GetManager().GetRequest();
            switch (evt)
            {
                case ModifyInfoUIView.Event.Close:
                    Hide();
                    GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
                    break;
                case ModifyInfoUIView.Event.Mailbox:
                    Hide();
                    ui_util.Action(CommonalityAction.Mailbox);
                    break;
                case ModifyInfoUIView.Event.Modify:
                    // The nickname is stored even when it is empty, but avatar and sex are
                    // captured only when a request is actually sent.
                    nick_name_modify = (string)objs[0];
                    if (string.IsNullOrEmpty(nick_name_modify))
                    {
                        ui_util.ShowMessage(ui_util.GetText("Name_Null"));
                    }
                    else
                    {
                        avatar_modify = (string)objs[1];
                        sex_modify = (int)objs[2];
                        // The fourth argument is always empty from this panel.
                        GetManager().GetRequest().RequestModifyInfo(nick_name_modify, avatar_modify, sex_modify, string.Empty);
                    }
                    break;
                case ModifyInfoUIView.Event.AvaterEnter:
                    GetView().view_avatar.Show();
                    // Opens the picker. The three encoded lists are read through GetText, the
                    // bag's avatars act as the unlocked extra set, and the game config value
                    // e8_rich equal to 1 acts as the VIP condition.
                    GetView().view_avatar.UpdateIocn(ui_util.GetText("Avatars"),
                                                      ui_util.GetText("Avatars_Ex"),
                                                      ui_util.GetText("Avatars_Rich"),
                                                      account.GetBag().GetAvatars(),
                                                      GetManager().GetRequest().GetGameInfo().ext_config.e8_rich == 1,
                                                      OnAvatarSelect);
                    break;
            }
        }

        /// <summary>
        /// The picker calls this with the chosen name. The view then closes the picker and shows
        /// that name on its icon.
        /// </summary>
        private void OnAvatarSelect(string obj)
        {
            GetView().OnAvatarSelect(obj);
        }

        public void SetAccount(GameAccount account, platform.PlatformProcess p)
        {
            this.account = account;
            this.prop = p;
            // The second flag is true only for two specific platform login types, and it decides
            // which button group the view shows.
            GetView().SetAccount(account, (p.GetPlatformLoginType() == platform.PlatformLoginType.SHENGYUTV ||
                                            p.GetPlatformLoginType() == platform.PlatformLoginType.SHENGYU),
                                            p.HasFlag(platform.JSONOutput.Key.E1));
            // Asks for the mail count. ResponseMailQuery later shows the hint when the count is
            // above zero.
            GetManager().GetUIUtil().Action(CommonalityAction.Mailbox_Query);
        }

        internal void ResponseModifyPassword(PayloadErrorMsg payload)
        {
            IUIUtil ui_util = GetManager().GetUIUtil();
            // An empty error message means success.
            if (string.IsNullOrEmpty(payload.err_msg))
            {
                AccountManager.instance.UpdatePassword(password_modify);
                GetView().view_password.ResponseModifyPassword();
                ui_util.ShowMessage(GetManager().GetUIUtil().GetText("Modify_Password"));
            }
            else
            {
                ui_util.ShowMessage(payload.err_msg);
            }

        }

        internal void ResponseModifyInfo(PayloadErrorMsg payload)
        {
            IUIUtil ui_util = GetManager().GetUIUtil();
            IComminalityRequest request = GetManager().GetRequest();
            if (string.IsNullOrEmpty(payload.err_msg))
            {
                // Applies the values captured in OnModifyEvent, pushes the account to the callback
                // when one is registered, and updates the menu icon.
                this.account.sex = sex_modify;
                this.account.nickname = nick_name_modify;
                this.account.avatar = avatar_modify;
                PlayerMsg.PlayerIcon = avatar_modify;
                ICommonalityCallback callback = request.GetCallback();
                if (callback != null)
                {
                    callback.OnSyncAccount(this.account);
                }
                ui_util.ShowMessage(ui_util.GetText("Modify_Info"));
                Hide();
                PlayerMsg.PlayerName = nick_name_modify;
                PlayerMsg.PlayerIcon = avatar_modify;
                MenuUIManager.instance.ChanngeUserIcon(avatar_modify);
            }
            else
            {
                ui_util.ShowMessage(payload.err_msg);
            }
        }

        internal void PlayAnim()
        {
            Show();
            GetView().PlayAnim();
        }

        /// <summary>
        /// Result 0 is success. The stored number is written to the account passed in, and the view
        /// is refreshed through prop, which SetAccount must already have set. The binding is also
        /// reported to a web endpoint, with this object as the callback. Results 1 to 3 only show
        /// messages.
        /// </summary>
        internal void ResponseBindMobile(PayloadDictionary dic, GameAccount account)
        {
            int result = (int)dic.Serialize()["result"];
            IUIUtil ui_util = GetManager().GetUIUtil();
            IComminalityRequest request = GetManager().GetRequest();
            switch (result)
            {
                case 0:
                    ui_util.ShowMessage(ui_util.GetText("Bind_Mobile_Sucess"));
                    GetView().UpdateMobile(mobile_modify);
                    account.mobile = mobile_modify + "";
                    GetView().SetAccount(account,
                        prop.GetPlatformLoginType() == platform.PlatformLoginType.SHENGYUTV || prop.GetPlatformLoginType() == platform.PlatformLoginType.SHENGYU,
                        prop.HasFlag(platform.JSONOutput.Key.E1));
                    Dictionary<string, string> dictBind = new Dictionary<string, string>();
                    dictBind.Add("userid", account.id + "");
                    dictBind.Add("tel", mobile_modify + "");
                    KOWebRequest.instance.requestKoServer(KOWebRequest.TEST_BIND_USER_PHONE, dictBind, this);
                    break;
                case 1:
                    ui_util.ShowMessage(ui_util.GetText("Bind_Verify_Error"));
                    break;
                case 2:
                    ui_util.ShowMessage(ui_util.GetText("Bind_Verify_Binded"));
                    break;
                case 3:
                    ui_util.ShowMessage(ui_util.GetText("Bind_System_Error"));
                    break;
            }
        }


        /// <summary>
        /// Runs after the web bind call. A non-null body is parsed and its status, msg and code
        /// fields are read; then the panel closes and the account download hint is shown. A null
        /// body leaves the panel open.
        /// </summary>
        public void onSuccess(int type,string json)
        {
            Debug.Log ("request onsuccess:"+type+" json:"+json);
            if (json != null) {
                LitJson.JsonData data = LitJson.JsonMapper.ToObject(json);
                int status = (int)data ["status"];
                string message = (string)data ["msg"];
                int code = (int)data ["code"];
                Debug.LogWarning ("request onsuccess:status:" + status + "msg:code:" + code);
                Hide ();
                UICommonality.instance.ShowHintDownload (HintDownloadView.BGTYPE.Accountup);
            }
        }
        /// <summary>
        /// On failure the panel simply closes.
        /// </summary>
        public void onFailed(int type,int status,string message){
            Debug.Log ("request onFailed:type:"+type+" message:"+message);
            Hide ();
        }

        /// <summary>
        /// Updates the label and the stored account without contacting the server.
        /// </summary>
        internal void UpdateMobile(string p)
        {
            GetView().UpdateMobile(p);
            account.mobile = p;
        }

        internal void ResponseMailQuery(int p)
        {
            GetView().ResponseMailQuery(p);
        }

        internal void MobileActive(bool active)
        {
            GetView().MobileActive(active);
        }

        internal void MailButtonActive(bool active)
        {
            GetView().MailButtonActive(active);
        }
    }
}
