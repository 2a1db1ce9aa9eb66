/*
 * Sets only the payment notify address, under url_server, at init. Every other hook is empty.
 */
namespace com.brabenor.platform
{
	/// <summary>
    /// 中国移动MM支付
	/// </summary>
    public class PlatformKO : IPlatformInstance
	{
		public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
		{
			// The value is not checked, so whatever GetValue returns is added under url_server.
			string url_notify = config.GetValue("KO_Notify");
            ji.Add(InputKey.url_server, url_notify);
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
            return "com.brabenor.platform.KO";
        }

        public int GetPlatformType()
        {
			return (int)Platform.KO;
        }
    }
}
