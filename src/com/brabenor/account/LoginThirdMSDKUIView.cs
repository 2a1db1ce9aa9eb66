/*
 * Login panel with two buttons, which call platform.Login with 1 and 2 respectively and log a
 * login-start event. Logging in starts only from a click, because Update does no work here.
 */
using System;
using com.brabenor.ui;
using com.brabenor.platform;
namespace com.brabenor.account
{
    [Serializable]
    public class LoginThirdMSDKUIView :UIViewM
    {
        const float Duration_Delay = 1;//1秒钟的延迟，保证用户切换账号流程。

        [UnityEngine.SerializeField]
        UnityEngine.GameObject btn_account_qq;

        [UnityEngine.SerializeField]
        UnityEngine.GameObject btn_account_weixin;

        void Start()
        {
            UITool.RegistClickFun(btn_account_qq, OnAccountQQClick);
            UITool.RegistClickFun(btn_account_weixin, OnAccountWeixinClick);
        }
        PlatformProcess platform;

        bool start_login;

        float clock_delay;
        /// <summary>
        /// Must be called before either button is clicked, because both handlers use platform.
        /// </summary>
        public void SetPlatform(PlatformProcess platform)
        {
            this.platform = platform;

            clock_delay = Duration_Delay;
            start_login = true;
        }

        public void Update()
        {
        }

        void OnAccountQQClick(UnityEngine.GameObject go)
        {
            this.platform.Login(1);
            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Login_Start);
        }

        void OnAccountWeixinClick(UnityEngine.GameObject go)
        {
            this.platform.Login(2);
            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Login_Start);
        }
    }   
}
