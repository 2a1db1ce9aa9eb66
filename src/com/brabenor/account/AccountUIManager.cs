/*
 * Top-level account screen. On awake it builds the YJAccountUIController for its own account view,
 * prepares and hides the third-party login view and the connecting indicator, and shows the
 * message box. ShowLogin chooses the login path from the platform's PlatformLoginType. Initing,
 * Dismatching and Changing show the own-account controller, and every other type hands the
 * platform to the third-party view. The remaining methods forward to the controller, the message
 * box or the third-party view.
 */
using com.brabenor.ui;
using com.brabenor.tool;
using com.brabenor.platform;

namespace com.brabenor.account
{
    public class AccountUIManager:UIManager
    {
        [UnityEngine.SerializeField]
        YJAccountUIView view_account_yj;

        [UnityEngine.SerializeField]
        LoginThirdUIView view_third_login;

        [UnityEngine.SerializeField]
        MessageBoxUIView view_message;

        [UnityEngine.SerializeField]
        UIConnecting view_connect;

        YJAccountUIController controller_accout_yj;

        protected override void OnStart()
        {
            UnityEngine.Debug.LogWarning(gameObject.name);
        }

        protected override void OnUpdateS1()
        {
   
        }

        /// <summary>
        /// The controller is created here, so SetAccountClient and ShowAccountLoginDirect only work
        /// once OnAwake has run.
        /// </summary>
        protected override void OnAwake() 
        {
            TestTool.Log("Account","Account OnAwake");
            controller_accout_yj = new YJAccountUIController(view_account_yj, this);
            view_third_login.Init(this);
            view_third_login.Hide();
            view_connect.Hide();
            view_message.Show();
        }

        public void SetAccountClient(IAccountClient account)
        {
            controller_accout_yj.SetAccountClient(account);
        }

        public void ShowAccountLoginDirect(string id, string password)
        {
            controller_accout_yj.LoginDirect(id, password);
        }

        internal void ShowMessage(string text, CallbackSingle callback)
        {
            view_message.ShowMessage(text, callback);
        }

        /// <summary>
        /// Exactly one of the two login paths is visible after this call, since each branch hides
        /// the other.
        /// </summary>
        internal void ShowLogin(PlatformProcess platform)
        {
            PlatformLoginType type = platform.GetPlatformLoginType();
            switch (type)
            {
                case PlatformLoginType.Initing:
                case PlatformLoginType.Dismatching:
                case PlatformLoginType.Changing:
                    view_third_login.Hide();
                    controller_accout_yj.Show();
                    controller_accout_yj.ShowLogin(platform);
                    break;
                default:
                    this.controller_accout_yj.Hide();
                    view_third_login.Show();
                    view_third_login.SetPlatform(platform);
                    break;
            }
        }

        internal void ShowConnect(bool p, string text="")
        {
            this.view_connect.Hide();
        }

        /// <summary>
        /// Has an effect only when the current platform uses Direct login; see
        /// LoginThirdUIView.Relogin.
        /// </summary>
        internal void ReLogin()
        {
            view_third_login.Relogin();
        }
    }
}
