/*
 * Reads five config entries at init. The id and key go straight into ji, the secret and landscape
 * setting are combined into App_EX, and the notify address goes under url_server. The other hooks
 * are empty.
 */
using System;

namespace com.brabenor.platform
{
    /// <summary>
	///  厂商：OPPO
	/// </summary>
    public class PlatformOppo : IPlatformInstance
	{
		public void InitPlatform(JSONInput ji, com.brabenor.tool.Config config)
		{
			String Oppo_App_ID = config.GetValue("Oppo_App_ID");
			String Oppo_App_Key = config.GetValue("Oppo_App_Key");
			String Oppo_App_Serect = config.GetValue("Oppo_App_Serect");
			String Oppo_Pay_Notify = config.GetValue("Oppo_Pay_Notify");
			String Oppo_Landscape = config.GetValue("Oppo_Landscape");
			ji.Add(InputKey.App_ID, Oppo_App_ID);
			ji.Add(InputKey.App_Key, Oppo_App_Key);
			// The two values are joined with one comma: a secret "k1" and a landscape value "1"
			// give "k1,1". An empty landscape still leaves a trailing comma, as in "k1,".
			String Oppo_App_EX = Oppo_App_Serect + "," + Oppo_Landscape;
			ji.Add(InputKey.App_EX, Oppo_App_EX);
			ji.Add(InputKey.url_server, Oppo_Pay_Notify);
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
			return "com.brabenor.platform.Oppo";
		}

		public int GetPlatformType()
		{
			return (int)Platform.Oppo;
		}
	}
}
