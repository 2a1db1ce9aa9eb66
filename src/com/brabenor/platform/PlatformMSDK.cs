/*
 * Writes the same config entries and init keys as PlatformMidas, and the same three order fields
 * in Pay. Only the class name and platform type differ.
 */
namespace com.brabenor.platform
{
    /// <summary>
    /// 厂商：应用宝
    /// 已过期，已被SMSDK取代
    /// </summary>
    public class PlatformMSDK : IPlatformInstance
    {
		public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
		{
            // It reads the midas_ entries, so this channel and PlatformMidas take their values
            // from one shared set of config entries.
            string offer_id = config.GetValue("midas_offer_id");
            string app_key = config.GetValue("midas_app_key");
            string app_ex = config.GetValue("midas_app_ex");
            string migu = config.GetValue("midas_migu");
            ji.Add(InputKey.App_ID, offer_id);
            ji.Add(InputKey.App_Key, app_key);
            ji.Add(InputKey.App_EX, app_ex);
            ji.Add("migu", migu);
            ji.Add("cm_online", 0);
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
            // Token is the order's user id as text. userKey and Midas_EX are fixed literals added
            // on every Pay call, whatever the order holds.
            ji.Add(InputKey.Token, order.user_id.ToString());
            ji.Add("userKey", "skey");
            ji.Add("Midas_EX",",0,1");
        }

        public string GetClassName()
        {
            return "com.brabenor.platform.MSDK";
        }

        public int GetPlatformType()
        {
            return (int)Platform.MSDK;
        }
    }
}
