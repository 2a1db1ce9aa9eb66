/*
 * Reads the app id, app key and notify address at init and stores them under the shared App_ID,
 * App_Key and url_server keys. The remaining hooks are empty.
 */
namespace com.brabenor.platform
{
    /// <summary>
    /// 厂商：百度
    /// </summary>
    public class PlatformBaidu : IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            string appID = config.GetValue("Baidu_APP_ID");
            string appKey = config.GetValue("Baidu_APP_Key");
            string url_notify = config.GetValue("Baidu_Notify");
            // The id is parsed only after all three reads, so a non-numeric id throws before any
            // key is added. App_ID ends up as an int, while App_Key stays a string.
            int int_appid = int.Parse(appID);

            ji.Add(InputKey.App_ID, int_appid);
            ji.Add(InputKey.App_Key, appKey);
            ji.Add(InputKey.url_server, url_notify);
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
            return "com.brabenor.platform.Baidu";
        }

        public int GetPlatformType()
        {
            return (int)Platform.Baidu;
        }
    }
}
