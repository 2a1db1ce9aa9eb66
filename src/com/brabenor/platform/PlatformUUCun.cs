/*
 * Copies the pay notify address and the extra-settings string into url_server and App_EX at init.
 * The other hooks are empty.
 */
namespace com.brabenor.platform
{
    /// <summary>
    /// 厂商：悠悠村
    /// </summary>
    public class PlatformUUCun:IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
            string UUCun_Pay_Notify = config.GetValue("UUCun_Pay_Notify");
            string UUCun_App_Ex = config.GetValue("UUCun_App_Ex");
            // Both values are forwarded as raw config text, with no parsing or joining.
            ji.Add(InputKey.url_server, UUCun_Pay_Notify);
            ji.Add(InputKey.App_EX, UUCun_App_Ex);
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
            return "com.brabenor.platform.UUCun";
        }

        public int GetPlatformType()
        {
            return (int)Platform.UUCun;
        }
    }
}
