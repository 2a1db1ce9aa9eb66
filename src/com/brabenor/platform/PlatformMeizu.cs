/*
 * Forwards the app id, app key and notify address from config into ji as strings at init. The
 * other hooks are empty.
 */
using System;

namespace com.brabenor.platform
{
    /// <summary>
    ///  厂商：魅族
    /// </summary>
    class PlatformMeizu : IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            String AppId = config.GetValue("Meizu_APP_ID");
            String AppKey = config.GetValue("Meizu_APP_Key");
            String Notify = config.GetValue("Meizu_Notify");
            ji.Add(InputKey.App_ID, AppId);
            ji.Add(InputKey.App_Key, AppKey);
            ji.Add(InputKey.url_server, Notify);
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
            return "com.brabenor.platform.Meizu";
        }

        public int GetPlatformType()
        {
            return (int)Platform.Meizu;
        }
    }
}
