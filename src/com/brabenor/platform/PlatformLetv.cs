/*
 * Copies the extra-settings string and the pay notify address into App_EX and url_server at init.
 * Login, logout, more-game and pay add nothing.
 */
namespace com.brabenor.platform
{
    /// <summary>
    /// 厂商：乐视
    /// </summary>
    public class PlatformLetv : IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            string letv_app_ex = config.GetValue("Letv_App_EX");
            string pay_notify = config.GetValue("Letv_Pay_Notify");
            ji.Add(InputKey.App_EX, letv_app_ex);
            ji.Add(InputKey.url_server, pay_notify);
        }

        public void Login(JSONInput ji)
        {
        }

        public void Logout(JSONInput ji)
        {
        }

        public void MoreGame(JSONInput ji)
        {
        }

        public void Pay(JSONInput ji, Payorder order)
        {
        }

        public string GetClassName()
        {
            // The returned name uses the casing LeTV, unlike the type name PlatformLetv, so it
            // cannot be built from the type name.
            return "com.brabenor.platform.LeTV";
        }

        public int GetPlatformType()
        {
            return (int)Platform.Letv;
        }
    }
}
