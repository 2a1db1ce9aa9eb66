/*
 * Copies a single app key from config into ji at init. No app id or notify address is set, and
 * every other hook is empty.
 */
namespace com.brabenor.platform
{
    /// <summary>
    ///  运营商：雨富通（娃娃机）
    /// </summary>
    public class PlatformYufutong : IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            string appKey = config.GetValue("YFT_APP_KEY");
            // Only App_Key is written; the key is forwarded as the raw string from config.
            ji.Add(InputKey.App_Key, appKey);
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
            return "com.brabenor.platform.Yufutong";
        }

        public int GetPlatformType()
        {
            return (int)Platform.Yufutong;
        }
    }
}
