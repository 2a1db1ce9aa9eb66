/*
 * Copies the extra-settings string and the pay notify address into App_EX and url_server at init.
 * The other hooks do nothing.
 */
namespace com.brabenor.platform
{
    /// <summary>
    /// 厂商：Lesp
    /// </summary>
    public class PlatformLesp : IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            string lesp_app_ex = config.GetValue("Lesp_App_EX");
            string lesp_pay_notify = config.GetValue("Lesp_Pay_Notify");
            // App_EX receives the raw config text as one value. Nothing is split or joined here,
            // unlike PlatformOppo, which builds App_EX from two entries.
            ji.Add(InputKey.App_EX, lesp_app_ex);
            ji.Add(InputKey.url_server, lesp_pay_notify);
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
            return "com.brabenor.platform.Lesp";
        }

        public int GetPlatformType()
        {
            return (int)Platform.Lesp;
        }
    }
}
