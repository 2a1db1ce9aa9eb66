/*
 * Buttonless login panel. After SetPlatform, Update calls platform.Login(0) once, when the
 * platform reports init finished and the delay has elapsed, and logs a login-start event. Relogin
 * runs the same login at once.
 */
using System;
using com.brabenor.ui;
using com.brabenor.platform;
namespace com.brabenor.account
{
    [Serializable]
    public class LoginThirdDirectUIView : UIViewM
    {
        const float Duration_Delay = 1;//1秒钟的延迟，保证用户切换账号流程。

        void Start()
        {

        }
        PlatformProcess platform;

        bool start_login;

        float clock_delay;
        public void SetPlatform(PlatformProcess platform)
        {
            this.platform = platform;

            clock_delay = Duration_Delay;
            start_login = true;
        }

        
        /// <summary>
        /// The clock counts down every frame, even before SetPlatform, which is why SetPlatform
        /// resets it. start_login limits the login to one call per SetPlatform.
        /// </summary>
        public void Update()
        {
            clock_delay -= UnityEngine.Time.deltaTime;
            if (start_login)
            {
                if (this.platform.IsInitOver() && clock_delay < 0)
                {
                    this.platform.Login(0);
                    start_login = false;
                    YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Login_Start);
                }
            }
        }

        /// <summary>
        /// Requires a prior SetPlatform, because platform is used without a check.
        /// </summary>
        internal void Relogin()
        {
            UnityEngine.Debug.Log("Relogin");
            this.platform.Login(0);
            YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Login_Start);
        }
    }
}
