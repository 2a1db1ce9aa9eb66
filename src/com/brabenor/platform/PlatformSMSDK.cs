/*
 * Copies the app id and app key from config into ji as strings at init. Every other hook is empty.
 */
namespace com.brabenor.platform
{
	/// <summary>
    /// 厂商：应用宝
	/// </summary>
    public class PlatformSMSDK : IPlatformInstance
	{
		public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
		{
			string appID = config.GetValue("SMSDK_APP_ID");
			string appKey = config.GetValue("SMSDK_APP_KEY");
			// Both values are forwarded unparsed under the shared App_ID and App_Key keys.
			ji.Add(InputKey.App_ID, appID);
			ji.Add(InputKey.App_Key, appKey);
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
            return "com.brabenor.platform.SMSDK";
        }

        public int GetPlatformType()
        {
			return (int)Platform.SMSDK;
        }
    }
}
