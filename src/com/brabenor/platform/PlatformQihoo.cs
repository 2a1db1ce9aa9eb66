/*
 * Passes the app name and notify address at init, plus an App_EX string that joins the landscape
 * and offline entries. Pay adds one fixed field, and the other hooks are empty.
 */
namespace com.brabenor.platform
{
    /// <summary>
    /// 厂商：360
    /// </summary>
    public class PlatformQihoo : IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            bool isLandscape = (config.GetValue("qihoo_landscape") == "1");
            bool isOfflineMode = (config.GetValue("qihoo_offline") == "1");
            string appName = config.GetValue("qihoo_appname");
            string notify = config.GetValue("qihoo_notify");
            ji.Add(InputKey.App_Name, appName);
            ji.Add(InputKey.url_server, notify);
            // App_EX joins the raw config text with a comma, re-reading both entries, so landscape
            // "1" and offline "0" give "1,0".
            ji.Add(InputKey.App_EX, (config.GetValue("qihoo_landscape") + "," + config.GetValue("qihoo_offline")));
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
			// Qihoo_EX gets the same literal on every call; nothing from the order is used.
			ji.Add("Qihoo_EX"," , ");
        }

        public string GetClassName()
        {
            return "com.brabenor.platform.Qihoo360";
        }

        public int GetPlatformType()
        {
            return (int)Platform.Qihoo360;
        }
    }
}
