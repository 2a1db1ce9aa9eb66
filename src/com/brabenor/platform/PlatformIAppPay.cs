/*
 * Writes the payment id, key and notify address into ji at init. Like PlatformAnqu, it also nests
 * a serialized JSONInput under "Applestore". The remaining hooks are empty.
 */
namespace com.brabenor.platform
{
    /// <summary>
    ///  渠道：IAppPay
    /// </summary>
    public class PlatformIAppPay : IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            // IAppPay 必须配置
            string appID = config.GetValue("IPay_ID");
            string appKey = config.GetValue("IPay_Key");
            string url_notify = config.GetValue("IPay_Notify");
            // The id and key stay strings; nothing here parses them.
            ji.Add(InputKey.App_ID, appID);
            ji.Add(InputKey.App_Key, appKey);
            ji.Add(InputKey.url_server, url_notify);

            // The nested object takes App_ID 0 plus the Appleid already in ji, so Appleid must be
            // added to ji before InitPlatform is called.
            JSONInput applestore = new JSONInput();
            applestore.Add(InputKey.App_ID, 0);
            applestore.Add(InputKey.Appleid, ji.Get<string>(InputKey.Appleid));
            // 苹果appstore支付使用
            ji.Add("Applestore", applestore.GetText());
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
            return "com.brabenor.platform.IAppPay";
        }

        public int GetPlatformType()
        {
            return (int)Platform.IAppPay;
        }
    }
}
