/*
 * Reads two payment-partner settings, a server address and a second app id from config, and writes
 * them into ji at init. All other hooks are empty.
 */
namespace com.brabenor.platform
{
    /// <summary>
    /// 娃娃机SDK
    /// </summary>
    public class PlatformYJSingle : IPlatformInstance
    {
        public void InitPlatform(JSONInput input, com.brabenor.tool.Config config)
        {
            //支付宝
            string ali_partner = config.GetValue("ali_partner");
            string ali_seller = config.GetValue("ali_seller");
            string ali_url_server = config.GetValue("ali_url_server");

            //微信
            string Weixin_App_ID = config.GetValue("Weixin_App_ID");
            // The ji keys are literals spelled differently from the config keys, such as
            // "Ali_Partner" for ali_partner, so readers of ji must use these spellings.
            input.Add("Ali_Partner", ali_partner);
            input.Add("Ali_Seller", ali_seller);
            // The server address goes under the shared url_server key, not under a literal key
            // like the other three values.
            input.Add(InputKey.url_server, ali_url_server);
            
            input.Add("Weixin_ID", Weixin_App_ID);

        }

        public void Login(JSONInput input)
        { }



        public void Logout(JSONInput json)
        { }

        public void MoreGame(JSONInput json)
        { }

        public void Pay(JSONInput json, Payorder order)
        { }
     
        
        public string GetClassName()
        {
            // The returned name ends in YJPaySingle, not YJSingle, so it does not follow the type
            // name.
            return "com.brabenor.platform.YJPaySingle";
        }

        public int GetPlatformType()
        {
            return (int)Platform.YJSingle;
        }
    }
}
