/*
 * Copies the app id and app key from config into ji at init. Login, logout, more-game and pay do
 * nothing, and the name and type are constants.
 */
namespace com.brabenor.platform
{
    /// <summary>
    /// 渠道：XSDK
    /// </summary>
    public class PlatformXSDK : IPlatformInstance
    {
        /// <summary>
        ///设置支付平台ID，test:test sdk
        ///平台ID查看：http://web.xsdk.cn/index/help/?id=36
        /// </summary>
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            // The id stays a string here; no int.Parse is done, unlike PlatformAppstore or
            // PlatformBaidu.
            string appID = config.GetValue("XSDK_APP_ID");
            string AppKey = config.GetValue("XSDK_APP_KEY");
            // App_ID and App_Key take the values in the order they were read, with nothing added.
            ji.Add(InputKey.App_ID, appID);
            ji.Add(InputKey.App_Key, AppKey);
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
            return "com.brabenor.platform.XSDK";
        }

        public int GetPlatformType()
        {
            return (int)Platform.XSDK;
        }
    }
}
