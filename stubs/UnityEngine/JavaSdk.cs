// Stand-in for the phone's Java side of the channel SDK (the object PlatformPlugin makes on InitApp): config, pay
// prepare/pay, user data and sign-in. What the SDK sends back with UnitySendMessage goes to the GameObject named in
// InitApp's "Gameobject", on a later frame. There is no billing off the phone: a pay answers unpaid (result 5), unless
// a test sets PayAnswersPaid. Sign-in answers with this device's token for the kind of sign-in asked (Login_Type).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class JavaSdk
	{
		// Only tests set this: a pay then answers paid, with a receipt naming the order and its amount.
		public static bool PayAnswersPaid;
		// What GetConfig returns (JAVA_SDK_CONFIG overrides); AcountType 7 = the game's own accounts plus the channel's sign-in.
		public static string Config = Environment.GetEnvironmentVariable("JAVA_SDK_CONFIG") ?? "{\"AcountType\":7}";
		static string s_class, s_go;
		static readonly List<(int frame, string method, string arg, string to)> s_replies = new List<(int, string, string, string)>();
		static Pump s_pump;

		internal static object Call(string cls, string method, object[] args)
		{
			JsonNode a = args.Length > 0 && args[args.Length - 1] is string s && s.StartsWith("{") ? JsonNode.Parse(s) : null;
			if (method == "InitApp") { s_class = cls; s_go = (string)a["Gameobject"]; Reply("OnInitOver", "{}"); return null; }
			if (method == "showChannelExitDialog") { Reply("DoExitGame", "00", "GlobalUI"); return null; } // a channel without its own exit dialog: the game shows its own
			if (cls != s_class) return null;
			switch (method)
			{
				case "GetConfig": return Config;
				case "GetUserData": return (string)a?["Query_Type"] == "pay" ? "{\"Pay_Type\":0}" : "";
				case "PayPrepare": return new JsonObject { ["Pay_Str"] = "YJPay:" + a["Product_ID"] + ":" + a["Product_Price"], ["Pay_EX"] = "" }.ToJsonString();
				case "Pay":
					Reply("OnPayOver", (PayAnswersPaid ? new JsonObject { ["result"] = "1", ["msg"] = "paid", ["receipt"] = "YJPay-" + a["Order_ID"] + "-" + a["Product_Price"] }
						: new JsonObject { ["result"] = "5", ["msg"] = "billing unavailable" }).ToJsonString());
					break;
				case "Login": Reply("OnLogin", new JsonObject { ["result"] = "1", ["token"] = "yj-" + a?["Login_Type"] + "-" + SystemInfo.deviceUniqueIdentifier, ["sugg_nick"] = "yj_player" }.ToJsonString()); break;
				case "Logout": Reply("OnLogout", "{}"); break;
			}
			return null;
		}

		static void Reply(string method, string arg, string to = null)
		{
			s_replies.Add((Time.frameCount, method, arg, to ?? s_go));
			if (s_pump == null)
			{
				var go = new GameObject("JavaSdk");
				Object.DontDestroyOnLoad(go);
				s_pump = go.AddComponent<Pump>();
			}
		}

		class Pump : MonoBehaviour
		{
			void Update()
			{
				foreach (var r in s_replies.ToArray())
					if (r.frame < Time.frameCount && s_replies.Remove(r)) GameObject.Find(r.to)?.SendMessage(r.method, r.arg, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
