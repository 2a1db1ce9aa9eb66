/*
 * Reads six config entries at init and packs them into four ji keys: the app id, a key pair, a
 * login pair and the notify address. The other hooks are empty.
 */
namespace com.brabenor.platform
{
    /// <summary>
    ///  运营商：宜乐游支付
    /// </summary>
    public class PlatformYYH : IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            string yyh_id = config.GetValue("YYH_Login_ID");
            string yyh_key = config.GetValue("YYH_Login_Key");
            string yyhApp_id = config.GetValue("YYH_IApp_ID");
            string pri = config.GetValue("YYH_IApp_Private_Key");
            string pub = config.GetValue("YYH_IApp_Public_Key");
            string url = config.GetValue("YYH_Pay_Notify");
            // The IApp id, not the login id, fills App_ID.
            ji.Add(InputKey.App_ID, yyhApp_id);
            // App_Key is "private,public" and App_EX is "loginid,loginkey". For example, a login
            // id "7" and key "k" make App_EX "7,k", with the order fixed by these lines.
            ji.Add(InputKey.App_Key, pri + "," + pub);
            ji.Add(InputKey.App_EX, yyh_id + "," + yyh_key);
            ji.Add(InputKey.url_server, url);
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
            return "com.brabenor.platform.YYH";
        }

        public int GetPlatformType()
        {
            return (int)Platform.YYH;
        }
    }
}
