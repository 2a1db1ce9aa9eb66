/*
 * Fills the id, key, extra settings and "migu" entry from config at init, with cm_online fixed at
 * 0. Pay adds a token and two fixed fields per order, and login, logout and more-game are empty.
 */
namespace com.brabenor.platform
{
    /// <summary>
    ///  运营商：米大师
    /// </summary>
    public class PlatformMidas : IPlatformInstance
    {
		public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
		{
            string offer_id = config.GetValue("midas_offer_id");
            string app_key = config.GetValue("midas_app_key");
            string app_ex = config.GetValue("midas_app_ex");
            string migu = config.GetValue("midas_migu");
            ji.Add(InputKey.App_ID, offer_id);
            ji.Add(InputKey.App_Key, app_key);
            ji.Add(InputKey.App_EX, app_ex);
            ji.Add("migu", migu);
            // cm_online is 0 whatever the config says. The "migu" value is forwarded as its raw
            // config string under the literal key "migu".
            ji.Add("cm_online", 0);
		}
        public void Login(JSONInput input)
        { 
        }

        public void Logout(JSONInput json)
        {
        }

        public void MoreGame(JSONInput json)
        {
        }
        public void Pay(JSONInput ji, Payorder order)
        {
            // Pay runs once per order: user_id as text becomes Token, while userKey and Midas_EX
            // carry the same literals every time.
            ji.Add(InputKey.Token, order.user_id.ToString());
            ji.Add("userKey", "skey");
            ji.Add("Midas_EX",",0,1");
		}
        public string GetClassName()
        {
            // The returned name ends in MidasPay and does not follow the type name.
            return "com.brabenor.platform.MidasPay";
        }

        public int GetPlatformType()
        {
			return (int)Platform.Midas;
        }
    }
}
