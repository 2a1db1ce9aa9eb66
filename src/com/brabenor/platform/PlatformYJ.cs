/*
 * Connects the YJ platform to the platform interface: initialization copies Alipay and WeChat
 * settings from the config into the JSON input, and login, logout, more-games and pay do nothing.
 */
using UnityEngine;
using com.brabenor.tool;

namespace com.brabenor.platform{
    public class PlatformYJ : IPlatformInstance {
        public void InitPlatform(JSONInput ji, Config config) {
            string ali_partner = config.GetValue("ali_partner");
            string ali_seller = config.GetValue("ali_seller");
            string ali_url_server = config.GetValue("ali_url_server");
            string wxid = config.GetValue("Weixin_App_ID");
            ji.Add("Ali_Partner", ali_partner);
            ji.Add("Ali_Seller", ali_seller);
            // This key comes from InputKey, unlike the three literal keys beside it.
            ji.Add(InputKey.Ali_NotifyURL, ali_url_server);
            ji.Add("Weixin_ID", wxid);
        }
        public void Login(JSONInput ji) { }
        public void Logout(JSONInput ji) { }
        public void MoreGame(JSONInput ji) { }
        public void Pay(JSONInput ji, Payorder order) { }
        public string GetClassName() {
            return "com.brabenor.platform.YJPay";
        }
        public int GetPlatformType() {
            // YJ is the first Platform member, so this returns 0.
            return (int)Platform.YJ;
        }
    }
}
