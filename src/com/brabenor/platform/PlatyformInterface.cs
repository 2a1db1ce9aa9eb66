/*
 * Wraps the JSON text exchanged with PlatformPlugin: JSONInput builds a dictionary keyed by enum
 * names and serializes it with MiniJSON, while JSONOutput parses replies and reads typed values.
 * Result and its subclasses pull the result code, message, token and receipt out of reply
 * dictionaries. PlatformInterface sends requests to PlatformPlugin, and its string-taking callback
 * methods parse their argument and report to PlatformProcess.
 */
using UnityEngine;
using com.brabenor.tool;
using System.Collections.Generic;

namespace com.brabenor.platform
{
	 public class JSONOutput
	{

		public enum Key
		{
			AcountType,
			NickName,
			MoreGame,
			BackToExit,
			BackToLogout,
			Exit,
			ExitEnable,
			MusicEnable,
			Login_Lock,
			Pay_Str,
			Pay_EX,
			Pay_Config,
			Pay_Lock,
			Pay_Derive,
			Event_ID,
			Event_Type,
			Event_EX,
			Quit,
			Pay_Type,
			E1,
		}

		Dictionary<string,object> dic;

		/// <summary>
		/// Null or empty text gives an empty dictionary; other text is kept only when it parses to
		/// a JSON object, since the as cast yields null for arrays or scalars.
		/// </summary>
		public JSONOutput (string json)
		{
			TestTool.Log("JSONOutput:"+json);
			if(string.IsNullOrEmpty(json))
			{
				dic=new Dictionary<string, object>();
				return;
			}
			dic = MiniJSON.Json.Deserialize (json) as Dictionary<string,object>;
		}
		public JSONOutput(Dictionary<string,object> dic)
		{
				this.dic=dic;
		}
		public T GetData<T>(Key key)
		{
			return GetData<T>(key.ToString());
		}
		/// <summary>
		/// A missing key gives default(T), such as 0 or null; a present value is unboxed or cast
		/// straight to T, so its stored type must match.
		/// </summary>
		public T GetData<T>(string key)
		{
			if(dic.ContainsKey(key))
			{
				return (T)dic[key];
			}
			return default(T);
		}
		/// <summary>
		/// Only exactly CONFIG_TURE (1) counts; a missing key reads as 0 and therefore as unset.
		/// </summary>
		public bool HasFlag(Key key)
		{
			int sn =GetData<int>(key);
			return sn==InputValue.CONFIG_TURE;
		}
	}
	
	 public class InputValue
	 {
		public const int Event_Login_Sucess=1;
		public const int Event_Login_Error=2;
		public const int Event_Share=3;
		
		public const int CONFIG_TURE = 1;
		public const int CONFIG_FALSE = 0;
	}
	
	public class JSONInput
	{

		Dictionary<string,object> dic;
		public JSONInput()
		{
			dic = new Dictionary<string, object> ();
		}
		/// <summary>
		/// The enum member name becomes the key, so InputKey.Product_ID is stored as Product_ID;
		/// because Dictionary.Add is used, adding a key twice throws ArgumentException.
		/// </summary>
		public void Add(System.Enum key,object value)
		{
			Add(key.ToString (),value);
		}
		public void Add(string key,object value)
		{
			dic.Add (key,value);
		}
		/// <summary>
		/// Throws KeyNotFoundException for a missing key instead of returning a default.
		/// </summary>
		public T Get<T>(string key)
		{
			return (T)dic [key];
		}
		public T Get<T>(System.Enum key)
		{
			return Get<T> (key.ToString());
		}
		public string GetText()
		{
			return MiniJSON.Json.Serialize (dic);
		}
	}	
	
	 public class Result
	{
		public enum Code
		{
			RES_CODE_NO_ERROR=1,			//not error
			RES_CODE_INIT_ERROR=2,			//init error
			RES_CODE_LOGIN_ERROR=3,			//login error
			RES_CODE_LOGIN_CANEL=4,			//login cancel
			RES_CODE_PAY_ERROR=4,			//pay error
			RES_CODE_PAY_CANEL=5,			//pay cancel
		}
		
		public Code code;
		public string msg;
		/// <summary>
		/// Accepts result as a string or an int; a value of any other type leaves code at 0, and a
		/// missing result key throws KeyNotFoundException.
		/// </summary>
		public Result (Dictionary<string,object> dic)
		{
			System.Type x= dic ["result"].GetType ();
			if(x==typeof(string))
			{
				code = (Code)int.Parse ((string)dic["result"]);
			}
			else if(x==typeof(int))
			{
				code = (Code)((int)dic["result"]);
			}
			if(dic.ContainsKey ("msg"))
			{
				msg = (string)dic["msg"];
			}
		}
	}
	
	public class ResultLogin:Result
	{
		public string token;
		public string sugg_nick;
		public ResultLogin (Dictionary<string,object> dic) :base(dic)
		{
			if (dic.ContainsKey ("token")) {
				token=(string)dic["token"];
			}
			if (dic.ContainsKey ("sugg_nick")) {
				sugg_nick=(string)dic["sugg_nick"];
			}
		}
	}
	
	public class ResultPay:Result
	{
		public string receipt;
		public ResultPay (Dictionary<string,object> dic) :base(dic)
		{
			if (dic.ContainsKey ("receipt")) {
				receipt=(string)dic["receipt"];
			}
		}
	}	
	
	public interface ILoginInterface
	{
		void OnInitOver(string str);
		
		void OnLogin(string str);
		void OnLogout(string str);
		void OnExit(string str);
	}
	
	public interface IPayInterface
	{
		void OnInitOver(string str);
		
		void OnPayOver(string str);
		void OnHistroyOrder(string str);
		void OnExit(string str);
	}
	
	/// <summary>
	/// Keeps the platform config fetched at Init and whether init has finished; its request methods
	/// serialize a JSONInput and pass the text to PlatformPlugin.
	/// </summary>
	public class PlatformInterface:MonoBehaviour,ILoginInterface,IPayInterface
	{
		PlatformProcess platform_process;
		
		bool is_init;
		JSONOutput config;
		
		void Start()
		{
		}
		
		/// <summary>
		/// platform_process must be set here before any callback runs, since every callback reports
		/// through it; config is read right after InitApp, and HasFlag and GetConfig use it.
		/// </summary>
		public void Init(JSONInput ji,string classname,PlatformProcess platform_process)
		{
			this.platform_process=platform_process;
			
			PlatformPlugin.InitApp (ji.GetText(),classname);
			
			config=new JSONOutput(PlatformPlugin.GetPlatformConfig());
		}
		public bool IsInitOver()
		{
			return is_init;
		}
		public void OnInitOver(string param)
		{
			TestTool.Log ("Platform","On GuoPan Init:"+param);
			is_init=true;
		}
		
		/// <summary>
		/// Only RES_CODE_NO_ERROR (1) counts as success and passes the receipt on; every other code
		/// reports failure with an empty receipt.
		/// </summary>
		public void OnPayOver(string param)
		{
			TestTool.Log ("Platform","OnPayOver:"+param);
			Dictionary<string,object> pay_dic = MiniJSON.Json.Deserialize (param) as Dictionary<string,object>;
			ResultPay result_pay = new ResultPay (pay_dic);
			if(result_pay.code==Result.Code.RES_CODE_NO_ERROR)
			{
				platform_process.OnPayback(true,result_pay.receipt);
			}
			else
			{
				platform_process.OnPayback(false);
			}
		}
		
		public void OnHistroyOrder(string str)
		{
		}
		/// <summary>
		/// Quits the application whatever str holds.
		/// </summary>
		public void OnExit(string str)
		{
			Application.Quit();
		}

		
		public void OnEvent(string str)
		{
			TestTool.Log ("Platform","OnEvent:"+str);
			Dictionary<string,object> dic = MiniJSON.Json.Deserialize (str) as Dictionary<string,object>;
			platform_process.OnEvent(dic);
		}
		
		/// <summary>
		/// On success passes token and suggested nickname on; otherwise passes msg, which is null
		/// when the reply has no msg key.
		/// </summary>
		public void OnLogin(string str)
		{
			Dictionary<string,object> dic = MiniJSON.Json.Deserialize (str) as Dictionary<string,object>;
			ResultLogin result =new ResultLogin(dic);
			if(result.code==Result.Code.RES_CODE_NO_ERROR)
			{
				platform_process.OnThirdToken(result.token,result.sugg_nick);
			}
			else
			{
				platform_process.OnThirdLoginError(result.msg);
			}
		}
		public void OnLogout(string str)
		{
			platform_process.OnThirdLogout();
		}

		public void Logout(JSONInput ji)
		{
			PlatformPlugin.Logout (ji.GetText());
		}
		public void Pay(JSONInput ji)
		{
			TestTool.Log ("Platform","Pay:"+ji.GetText());
			PlatformPlugin.Pay (ji.GetText());
			
		}

		public void Login(JSONInput ji)
		{
			PlatformPlugin.Login (ji.GetText());
		}
		
		public string PayPrepare(JSONInput ji)
		{
			TestTool.Log ("Platform","PayPrepare:"+ji.GetText());
			return PlatformPlugin.PayPrepare (ji.GetText());
		}
		public void SetUserData(JSONInput ji)
		{
			PlatformPlugin.SetUserData(ji.GetText());
		}
		public JSONOutput GetUserData(JSONInput ji)
		{
			string result= PlatformPlugin.GetUserData(ji.GetText());
			if(string.IsNullOrEmpty(result))
			{
				return null;
			}
			return  new JSONOutput(result);
		}
		public void Exit(JSONInput ji)
		{
			PlatformPlugin.Exit (ji.GetText());
		}

		public JSONOutput GetConfig()
		{
			return config;
		}
		public bool HasFlag(JSONOutput.Key key)
		{
			return config.GetData<int>(key)==InputValue.CONFIG_TURE;
		}

		/// <summary>
		/// Casts AcountType straight to PlatformLoginType; a missing key reads as 0 (None), which
		/// PlatformProcess turns into YJ.
		/// </summary>
		internal PlatformLoginType GetPlatformLoginType()
		{
			return (PlatformLoginType)(config.GetData<int>(JSONOutput.Key.AcountType));
		}

		internal void MoreGame(JSONInput ji)
		{
			PlatformPlugin.MoreGame(ji.GetText());
		}

		internal void Quit(JSONInput ji)
		{
			PlatformPlugin.Quit(ji.GetText());
		}
	}
}
