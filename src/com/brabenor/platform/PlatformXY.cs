/*
 * Forwards the app id, app key and scheme into ji at init, and adds a Debug value in Pay. The
 * other hooks are empty.
 */
using System;

namespace com.brabenor.platform
{
    /// <summary>
    /// 厂商：XY
    /// </summary>
    public class PlatformXY : IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            String appID = config.GetValue("XY_APP_ID");
            String appKey = config.GetValue("XY_APP_KEY");
            String shceme = config.GetValue("XY_APP_SCHEME");
            ji.Add(InputKey.App_ID, appID);
            ji.Add(InputKey.App_Key, appKey);
            // The scheme entry is stored under App_EX as a single value, not joined with anything
            // else.
            ji.Add(InputKey.App_EX, shceme);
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
            // Debug is the string "0" here, whereas PlatformAS writes the integer 0 under the same
            // key.
            ji.Add(InputKey.Debug, "0");
        }

        public string GetClassName()
        {
            return "com.brabenor.platform.XY";
        }

        public int GetPlatformType()
        {
            return (int)Platform.XY;
        }
    }
}
