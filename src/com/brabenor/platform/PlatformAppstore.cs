/*
 * Supplies only the numeric app id at init. All other hooks do nothing, and the name and type are
 * constants.
 */
namespace com.brabenor.platform
{
    /// <summary>
    /// 渠道：appstore苹果自有
    /// </summary>
    public class PlatformAppstore : IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            // int.Parse throws on a missing or non-numeric entry such as "12a", so init stops
            // before ji is touched.
            int appID = int.Parse(config.GetValue("Appstore_ID"));
            ji.Add(InputKey.App_ID, appID);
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
            return "com.brabenor.platform.Appstore";
        }

        public int GetPlatformType()
        {
            return (int)Platform.Appstore;
        }
    }
}
