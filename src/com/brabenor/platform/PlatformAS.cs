/*
 * Puts this channel's app id, app key and login address into the shared JSONInput during
 * InitPlatform, and adds two per-order values in Pay. The login, logout and more-game hooks are
 * empty, and the class name and platform type are constants.
 */
namespace com.brabenor.platform
{
    /// <summary>
    /// 渠道：安卓市场
    /// </summary>
    public class PlatformAS : IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            // int.Parse throws if this entry is missing or not an integer, so a bad config stops
            // init before any key is added to ji.
            int appID = int.Parse(config.GetValue("As_App_ID"));
            string appKey = config.GetValue("As_App_Key");
            string loginCert = config.GetValue("As_Login_Url");
            ji.Add(InputKey.App_ID, appID);
            ji.Add(InputKey.App_Key, appKey);
            // The login address goes under bitShow, a key that PlatformITools uses for an integer
            // login flag, so what bitShow holds depends on the channel.
            ji.Add(InputKey.bitShow, loginCert);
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
            // The token is the order's user id as text, and Debug is written as the integer 0,
            // while PlatformXY writes the string "0".
            ji.Add(InputKey.Token, order.user_id.ToString());
            ji.Add(InputKey.Debug, 0);
        }
        public string GetClassName()
        {
            return "com.brabenor.platform.AS";
        }

        public int GetPlatformType()
        {
            return (int)Platform.As;
        }
    }
}
