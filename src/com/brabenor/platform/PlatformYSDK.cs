/*
 * Reads nothing from config. Its only behaviour is adding a fixed Debug value in Pay, and the name
 * and type are constants.
 */
namespace com.brabenor.platform
{
    /// <summary>
    /// openArk 渠道：应用宝
    /// </summary>
    public class PlatformYSDK : IPlatformInstance
    {
        public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
        {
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
            // Debug gets the same string literal on every Pay call, whatever the order holds.
            ji.Add(InputKey.Debug,",0");
        }

        public string GetClassName()
        {
            return "com.brabenor.platform.YSDK";
        }

        public int GetPlatformType()
        {
            return (int)Platform.YSDK;
        }
    }
}
