/*
 * Third-party login panel with an enter button and an optional switch-account button. Update
 * counts down about two seconds and then calls platform.Login(0) and logs a login-start event,
 * unless a button was pressed first. Pressing enter logs in immediately; pressing switch calls
 * SwitchAccount. Both paths cancel the automatic attempt.
 */
using System;
using com.brabenor.ui;
using com.brabenor.platform;
namespace com.brabenor.account
{
    [Serializable]
    public class LoginThirdAccountUIView:UIViewM
    {
        [UnityEngine.SerializeField]
        UnityEngine.GameObject btn_enter_account;

        [UnityEngine.SerializeField]
        UnityEngine.GameObject btn_enter_account_switch;

        PlatformProcess platform;

        void Start()
        {
            UITool.RegistClickFun(btn_enter_account, OnAccountClick);
            UITool.RegistClickFun(btn_enter_account_switch, OnAccountSwitchClick);
        }

        /// <summary>
        /// Static and never set back to true here, so the automatic login fires at most once while
        /// the app runs, across all instances.
        /// </summary>
        static bool auto_login = true;
        static float duration_auto_login = 2;

        /// <summary>
        /// SetPlatform must have run before the countdown ends, because the login goes through
        /// platform.
        /// </summary>
        void Update()
        {
            if (auto_login)
            {
                duration_auto_login -= UnityEngine.Time.deltaTime;
                if (duration_auto_login < 0)
                {
                    auto_login = false;
                    platform.Login(0);
                    YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Login_Start);
                }

            }
        }
        /// <summary>
        /// When single is true the switch button is hidden; LoginThirdUIView passes true for
        /// Account_One.
        /// </summary>
        public void SetPlatform(PlatformProcess platform,bool single)
        {
            this.platform = platform;
          
            btn_enter_account_switch.SetActive(!single);
        }

        void OnAccountSwitchClick(UnityEngine.GameObject go)
        {
            platform.SwitchAccount();
            auto_login = false;
        }

        void OnAccountClick(UnityEngine.GameObject go)
        {
            platform.Login(0);
            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Login_Start);
            auto_login = false;
        }
    }
}
