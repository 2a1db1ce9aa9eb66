/*
 * Copies one extra-settings entry into ji and nests a second JSONInput, serialized with GetText,
 * under the "Applestore" key. Every other hook is empty.
 */
namespace com.brabenor.platform
{
    /// <summary>
    /// 厂商：安趣
    /// </summary>
    public class PlatformAnqu : IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            string anqu_app_ex = config.GetValue("Anqu_App_Ex");
            ji.Add(InputKey.App_EX, anqu_app_ex);
            // Appleid is read back from ji, so it must already be there when InitPlatform runs. It
            // is copied into the nested object next to an App_ID of 0.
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
            return "com.brabenor.platform.Anqu";
        }

        public int GetPlatformType()
        {
            return (int)Platform.Anqu;
        }
    }
}
