/*
 * Adds a fixed cm_online value of 0 at init and reads nothing from config. The other hooks are
 * empty.
 */
namespace com.brabenor.platform
{
	/// <summary>
    /// 中国移动咪咕阅读MM支付
	/// </summary>
    public class PlatformKugou : IPlatformInstance
	{
		public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
		{
            // PlatformMigu writes 1 under this same key, while this channel writes 0 on every
            // init.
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
        }

        public string GetClassName()
        {
            return "com.brabenor.platform.Kugou";
        }

        public int GetPlatformType()
        {
			return (int)Platform.Kugou;
        }
    }
}
