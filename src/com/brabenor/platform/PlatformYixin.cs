/*
 * Copies the login and pay notify addresses into bitShow and url_server at init. Login, logout,
 * more-game and pay add nothing.
 */
namespace com.brabenor.platform
{
    /// <summary>
    /// 厂商：易信
    /// </summary>
    public class PlatformYixin : IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            string Yixin_Login_Notify = config.GetValue("Yixin_Login_Notify");
            string Yixin_Pay_Notify = config.GetValue("Yixin_Pay_Notify");
            // The login notify address goes under bitShow, the same key PlatformAS uses for its
            // login address.
            ji.Add(InputKey.bitShow, Yixin_Login_Notify);
            ji.Add(InputKey.url_server, Yixin_Pay_Notify);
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
            return "com.brabenor.platform.Yixin";
        }

        public int GetPlatformType()
        {
			return (int)Platform.Yixin;
        }
    }
}
