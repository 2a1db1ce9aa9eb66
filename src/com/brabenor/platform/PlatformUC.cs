/*
 * Forwards the app name and the notify address into ji at init. Login, logout, more-game and pay
 * add nothing.
 */
namespace com.brabenor.platform
{
	/// <summary>
	/// 厂商：UC
	/// </summary>
    public class PlatformUC : IPlatformInstance
	{
		public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
		{
			string appName = config.GetValue("UCSA_App_Name");
            string url_notify = config.GetValue("UCSA_Notify_URL");
			ji.Add(InputKey.App_Name, appName);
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
            return "com.brabenor.platform.UC";
        }

        public int GetPlatformType()
        {
			// The reported type is the UCSA member, the one the factory maps to this class, even
			// though the class-name string ends in UC.
			return (int)Platform.UCSA;
        }
    }
}
