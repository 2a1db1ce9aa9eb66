/*
 * Implements every channel hook as a no-op and reports only the class name and platform type it
 * was constructed with. This lets the factory serve several channels that need no configuration
 * from one class.
 */
namespace com.brabenor.platform
{
    /// <summary>
    ///  通用渠道：只提供类名和平台类型
    /// </summary>
    public class PlatformDefault : IPlatformInstance
    {
        /// <summary>
        /// GetClassName returns c_name unchanged, and GetPlatformType returns p cast to int.
        /// </summary>
        private string c_name;
        private Platform p;
        public PlatformDefault(string c_name, Platform p)
        {
            this.c_name = c_name;
            this.p = p;
        }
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
        }

        public string GetClassName()
        {
            return c_name;
        }

        public int GetPlatformType()
        {
            return (int)p;
        }
    }
}
