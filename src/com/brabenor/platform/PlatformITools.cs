/*
 * Passes the numeric app id and key at init and reports a login flag on each Login call. The flag
 * is the only state the class keeps, and InitPlatform resets it.
 */
namespace com.brabenor.platform
{
    /// <summary>
    /// 渠道：iTools
    /// </summary>
    internal class PlatformITools : IPlatformInstance
    {
        // 如果发生登陆返回
        private bool isLogin;
        /// <summary>
        /// Within this class isLogin is only ever set to false, so Login writes 1 only after a
        /// caller has set IsLogin to true through this property.
        /// </summary>
        public bool IsLogin
        {
            get { return isLogin; }
            set { isLogin = value; }
        }
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            IsLogin = false;
            // IsLogin is reset before parsing, so a non-numeric id throws with the flag already
            // cleared and nothing added to ji.
            int appID = int.Parse(config.GetValue("Itools_App_ID"));
            string appKey = config.GetValue("Itools_App_Key");
            ji.Add(InputKey.App_ID, appID);
            ji.Add(InputKey.App_Key, appKey);
        }

        public void Login(JSONInput ji)
        {
            ji.Add(InputKey.bitShow, IsLogin ? 1 : 0);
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
            // The returned name ends in IToolsSDKAgent, not ITools like the type, so it cannot be
            // derived from the type name.
            return "com.brabenor.platform.IToolsSDKAgent";
        }

        public int GetPlatformType()
        {
            return (int)Platform.ITools;
        }
    }
}
