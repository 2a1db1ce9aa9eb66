/*
 * Coordinates purchases and account actions between the game and a platform layer. Init loads the
 * config, creates one PlatformInterface child object for a given IPlatformInstance, and reads
 * cached orders from disk. A purchase runs Prepare, CallSDKPay, OnPayback and finally ProcessOver,
 * with curr_order carrying the order across these calls; successful orders stay in the cache file
 * until finished. Most other methods forward a JSONInput to the instance and/or the component when
 * present, or read flags from the component's config.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using com.brabenor.tool;

//调度类，初始化多个渠道，获取配置和数据，存储支付回调
namespace com.brabenor.platform
{
	public interface IPlatformCallback
	{
		void OnMusicEnable(bool p);
		void OnThirdToken(string token,string sugg_nick);
		void OnThirdLoginError(string param);
		void OnThirdLogout();
	}
	
	public class PlatformProcess:MonoBehaviour
	{
		const string version = "1.0.0";
		public const string tag_platform="Platform";
		/// <summary>
		/// Components created by AddPlatform, which returns an existing entry of a matching type
		/// instead of adding another.
		/// </summary>
		List<PlatformInterface> platform;

		OnThirdPayOver thirdpayover;
		/// <summary>
		/// Set by Prepare and cleared by ProcessOver; while it is non-null GetExsitOrder returns
		/// nothing.
		/// </summary>
		Payorder curr_order;
		Config config;

		/// <summary>
		/// In-memory copy of the cache file; every change to it is followed by SaveOrderList, which
		/// rewrites the whole file.
		/// </summary>
		List<PayorderCache> order_list;
		IPlatformInstance platform_instance;

		IPlatformCallback callback;
		
		string file_order_exsit="order_cache";

		ConfigPresident config_pre;

		/// <summary>
		/// Header tag on the cache file's first line; a file whose first line does not match is
		/// replaced by ReadOrder with a header-only file.
		/// </summary>
		string order_cache_version="v1";

		void Awake()
		{
		}
		public static string GetVersion()
		{
			return version;
		}

		/// <summary>
		/// Must run before the other methods, since it creates the lists and config_pre they use
		/// without null checks. With a null platform_instance no component is created, so
		/// GetPlatform returns null and later calls take their no-platform branches. Both the
		/// instance and the component receive the same ji, carrying the child object's name under
		/// Gameobject.
		/// </summary>
		public void Init(IPlatformCallback callback,IPlatformInstance platform_instance)
		{
			this.callback = callback;
			config = Config.CreateConfigWithFile("Data/config_platform");

			this.platform = new List<PlatformInterface> ();
			
			config_pre = new ConfigPresident("config_pre");
			JSONInput ji = new JSONInput();
			if (platform_instance != null) {
				string class_name = platform_instance.GetClassName();
				PlatformInterface platform=AddPlatform<PlatformInterface>(class_name);
				ji.Add(InputKey.Gameobject,platform.gameObject.name);
				platform_instance.InitPlatform(ji,config);
				platform.Init(ji,class_name,this);
			}
			this.platform_instance = platform_instance;
			ReadOrder ();
		}
		
		/// <summary>
		/// Builds a new GameObject named after the instance's class name, attaches T and parents it
		/// under this object, so destroying this object also destroys it.
		/// </summary>
		T AddPlatform<T>(string name) where T : PlatformInterface
		{
			T platform=GetPlatform<T>();
			if(platform!=null)
			{
				return platform;
			}
			
			GameObject go = new GameObject(name);
			
			platform = go.AddComponent<T>();
			go.transform.parent=transform;

			this.platform.Add(platform);
			return platform;
		}
		
		/// <summary>
		/// Linear scan returning the first component castable to T, or null when none is
		/// registered.
		/// </summary>
		T GetPlatform<T>() where T : PlatformInterface
		{
			for(int i=0;i<platform.Count;i++)
			{
				if((platform[i] as T) !=null)
				{
					return (T)platform[i];
				}
			}
			return default(T);
		}
		
		/// <summary>
		/// Expects a header line followed by lines of the form
		/// order_id,pay_type2,user_id,receipt,pay_str. Lines with other than five fields are
		/// skipped, so a receipt containing a comma drops that line; reading stops at the first
		/// empty line, and the numeric fields go through int.Parse, which throws FormatException on
		/// non-numeric text.
		/// </summary>
		void ReadOrder()
		{
			order_list=new List<PayorderCache>();

			string order_cache_exsit = com.brabenor.tool.FileAccess.ReadFileString(file_order_exsit);
			using (StringReader sr = new StringReader(order_cache_exsit)) {
				string line = sr.ReadLine ();
				if (ParseHead (line)) {
					while (!string.IsNullOrEmpty(line = sr.ReadLine ())) {
						string[] param = line.Split (',');
						if (param.Length == 5) {
							string order_id = param [0];
							int pay_type2 = int.Parse (param [1]);
							int user_id = int.Parse (param [2]);
							string receipt = param [3];
							string pay_str = param [4];
							PayorderCache order = new PayorderCache (user_id, pay_type2, order_id, receipt, pay_str);
							order_list.Add (order);
						}
					}
				} else {
					SaveOrderList ();
				}
			}		
		}
		/// <summary>
		/// Accepts only exactly two comma-separated fields equal to order_cache_version and the
		/// current tag: order_cache_version,v1 passes, while order_cache_version,v2 or an empty
		/// line fails.
		/// </summary>
		bool ParseHead(string line)
		{
			if(string.IsNullOrEmpty(line))
			{
				return false;
			}
			string[] param = line.Split (',');
			if(param.Length!=2)
			{
				return false;
			}
			if(param[0]=="order_cache_version" && param[1]==order_cache_version)
			{
				return true;
			}
			return false;
		}
		public IPlatformInstance GetPlatformInstance()
		{
			return platform_instance;
		}
		/// <summary>
		/// Starts a purchase by asking the component for pay data, wrapping the reply in a
		/// JSONOutput and storing a new curr_order with it, replacing any earlier one.
		/// </summary>
		public JSONOutput Prepare(int user_id,string item_id,string item_subject,string item_body,float item_price,int p2)
		{
		TestTool.Log(tag_platform,"Prepare:"+user_id+"   ");
			JSONOutput result;
			PlatformInterface platform1= GetPlatform<PlatformInterface>();
			if(platform1!=null)
			{
				JSONInput ji1= new JSONInput();
				ji1.Add(InputKey.Product_Name,item_subject);
				ji1.Add (InputKey.Product_Description, item_subject);
				ji1.Add(InputKey.Product_ID,item_id);
				// Price goes out in hundredths as an int; the cast truncates toward zero, so 6.5
				// becomes 650.
				ji1.Add (InputKey.Product_Price, (int)(item_price*100));
				ji1.Add (InputKey.Pay_Type, p2);
				
				string str = GetPlatform<PlatformInterface>().PayPrepare (ji1);
				result = new JSONOutput(str);
			}
			else
			{
				// With no component, the pay data is built locally, so GetPaystr later returns
				// test and GetPayEX an empty string.
				JSONInput ji=new JSONInput();
				ji.Add("Pay_Str","test");
				ji.Add("Pay_EX","");
				result=new JSONOutput(ji.GetText());
			}
			
			curr_order=new Payorder (user_id,item_id,p2,item_subject,item_subject,item_price,result);
			return result;
		}

		/// <summary>
		/// Needs Prepare to have run, since it writes the order id into curr_order and keeps the
		/// callback for OnPayback. With a platform instance the request goes to the instance and
		/// then to the component, and the result arrives later through OnPayback; without one the
		/// order is cached and thirdpayover is invoked at once as a success with an empty
		/// pay_param.
		/// </summary>
		public void CallSDKPay(string order_id,string extra_param,OnThirdPayOver thirdpayover)
		{
			TestTool.Log(tag_platform,"Third Pay:"+order_id+"   "+extra_param);
			
			curr_order.SetOrder(order_id);
			this.thirdpayover=thirdpayover;
			
			JSONInput ji=new JSONInput();
			ji.Add(InputKey.Order_ID,order_id);
			// Same hundredths conversion as Prepare, so both requests carry the same price value.
			int price = (int)(curr_order.item_price*100);
			ji.Add(InputKey.Product_Price,price);
			ji.Add (InputKey.Product_ID, curr_order.item_id);
			ji.Add(InputKey.Product_Name,curr_order.item_subject);
			ji.Add (InputKey.Product_Description, curr_order.item_subject);
			ji.Add(InputKey.Pay_Type,curr_order.pay_type2);
			// A null or empty extra_param is sent as an empty string, so Order_EX is always a
			// string.
			ji.Add(InputKey.Order_EX,(string.IsNullOrEmpty(extra_param)?"":extra_param));
			
			TestTool.Log(tag_platform,"CallPay:"+curr_order.pay_type2+"  "+platform_instance);
			if(platform_instance!=null)
			{
				
				platform_instance.Pay (ji,curr_order);
				GetPlatform<PlatformInterface>().Pay (ji);
			}
			else
			{
				SaveOrder (curr_order);
				this.thirdpayover(true,curr_order.item_id,curr_order.order_id,"",curr_order.GetPaystr());
			
			}
		}
		
		/// <summary>
		/// Adds the order only when no cached entry has the same order id, then rewrites the file;
		/// havenotsave is set when such a duplicate is found, and then neither the list nor the
		/// file changes.
		/// </summary>
		void SaveOrder(Payorder order)
		{
			bool havenotsave = false;
			for(int i=0;i<order_list.Count;i++)
			{
				if(order_list[i].order_id==order.order_id)
				{
					havenotsave=true;
					break;
				}
			}
			TestTool.Log (tag_platform,"SaveOrder"+havenotsave);
			
			if(!havenotsave)
			{
				order_list.Add(new PayorderCache(order.user_id, curr_order.pay_type2, order.order_id, order.receipt,order.GetPaystr()));
				
				SaveOrderList();
			}
		}
		/// <summary>
		/// Removes the first entry with the given id and rewrites the file even when nothing
		/// matched.
		/// </summary>
		void FinishOrder(string order_id)
		{
			for(int i=0;i<order_list.Count;i++)
			{
				if(order_list[i].order_id==order_id)
				{
					order_list.RemoveAt(i);
					break;
				}
			}
			SaveOrderList ();
		}
		
		/// <summary>
		/// Writes the header and one line per order in the field order ReadOrder parses,
		/// overwriting the previous file.
		/// </summary>
		void SaveOrderList()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.Append("order_cache_version,"+order_cache_version+"\n");

			for(int i=0;i<order_list.Count;i++)
			{
				PayorderCache order = order_list[i];
				builder.Append(order.order_id+","+order.pay_type2+","+order.user_id+","+order.receipt+","+order.pay_str+"\n");
			}
			TestTool.Log(tag_platform,"save order list:"+builder.ToString());
			com.brabenor.tool.FileAccess.WriteFileString(file_order_exsit,builder.ToString());

		}
		
		/// <summary>
		/// Ends the current purchase: removes its cache entry and clears curr_order, after which
		/// GetExsitOrder can return cached orders again. Requires curr_order to be set.
		/// </summary>
		public void ProcessOver()
		{
			FinishOrder (curr_order.order_id);	
			curr_order=null;
		}
		/// <summary>
		/// Reached from PlatformInterface.OnPayOver and relies on CallSDKPay having set curr_order
		/// and thirdpayover. The receipt is stored before SaveOrder so the cached line contains it;
		/// only success is cached, but thirdpayover hears both outcomes.
		/// </summary>
		public void OnPayback(bool p,string receipt="")
		{
			curr_order.receipt=receipt;
			
			if (p) 
			{
				SaveOrder(curr_order);
			}
			thirdpayover(p,curr_order.item_id,curr_order.order_id,curr_order.receipt,curr_order.GetPaystr());
		}
		
		/// <summary>
		/// Returns the first cached order of this user so the caller can complete it and then call
		/// ProcessExsitOver; null when nothing is cached, no entry matches, or a purchase is
		/// running.
		/// </summary>
		public PayorderCache GetExsitOrder(int user_id)
		{
			if(order_list!=null && order_list.Count>0)
			{
				if(curr_order!=null)
				{//在支付中，返回空
					return null;
				}
				for(int i=0;i<order_list.Count;i++)
				{
					if(order_list[i].user_id==user_id)
					{
						return order_list[i];
					}
				}
			}
			return null;
		}

		public void ProcessExsitOver(PayorderCache exsit_order)
		{
			FinishOrder (exsit_order.order_id);
		}
		
		/// <summary>
		/// Reads the Quick_Pay_First entry from the platform config loaded in Init.
		/// </summary>
		public string GetFirstPayParam()
		{
			return this.config.GetValue ("Quick_Pay_First");
		}
		
		//提供给内百订单向服务器提交价格、名称等信息
		public Payorder GetPayOrder()
		{
			return curr_order;
		}

		void OnDestroy()
		{
			
		}

		public void ShowMoreGame()
		{
			JSONInput ji=new JSONInput();
			if(platform_instance!=null)
			{
				platform_instance.MoreGame(ji);
			}
			PlatformInterface sdk= GetPlatform<PlatformInterface>();
			if(sdk!=null)
			{
				sdk.MoreGame (ji);
			}
		}
		//如果支持，那么返回后直接退出
		public bool Exit()
		{
			// Only the component's Exit flag decides; the request itself carries no data.
			JSONInput ji=new JSONInput();
			PlatformInterface platform= GetPlatform<PlatformInterface>();
			if(platform!=null && platform.HasFlag(JSONOutput.Key.Exit))
			{
				GetPlatform<PlatformInterface>().Exit(ji);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Falls back to Application.Quit when there is no component or its Quit flag is not 1.
		/// </summary>
		public void Quit()
		{
			JSONInput ji=new JSONInput();
			PlatformInterface platform= GetPlatform<PlatformInterface>();
			//直接退出
			if(platform!=null && platform.HasFlag(JSONOutput.Key.Quit))
			{
				GetPlatform<PlatformInterface>().Quit(ji);
				return;
			}
			Application.Quit ();
		}

		public bool IsMoreGameEnable()
		{
			PlatformInterface platform= GetPlatform<PlatformInterface>();
			if(platform!=null && platform.HasFlag(JSONOutput.Key.MoreGame))
			{
				return true;
			}
			return false;
		}
		public bool IsExitEnable()
		{
			PlatformInterface platform= GetPlatform<PlatformInterface>();
			if(platform!=null && platform.HasFlag(JSONOutput.Key.ExitEnable))
			{
				return true;
			}
			return false;
			
		}
		
		/// <summary>
		/// Uses the component's AcountType value unless there is no component or the value is 0
		/// (None), in which case YJ is returned.
		/// </summary>
		public PlatformLoginType GetPlatformLoginType ()
		{
			PlatformInterface platform= GetPlatform<PlatformInterface>();
			if(platform!=null)
			{
				PlatformLoginType t = platform.GetPlatformLoginType();
				if(t!=PlatformLoginType.None)
					return t;
			}
			return PlatformLoginType.YJ;
			
		}

		/// <summary>
		/// Gets the event already parsed by PlatformInterface.OnEvent. MusicEnable 1 is passed on
		/// as true and any other number as false; an Event_Type of Evalute stores evaluate=1 in
		/// config_pre, which makes Evaluate return early from then on.
		/// </summary>
		internal void OnEvent(Dictionary<string, object> dic)
		{
			if(dic.ContainsKey("MusicEnable"))
			{
				int p= (int)dic["MusicEnable"];
				callback.OnMusicEnable(p==1);
			}
			JSONOutput ji = new JSONOutput(dic);
			
			string event_type =ji.GetData<string>(JSONOutput.Key.Event_Type);
			if(event_type=="Evalute")
			{
				config_pre.SetValue("evaluate","1");
				config_pre.Save();
			}
			
		}

		/// <summary>
		/// val goes out as Login_Type; the instance and the component each receive the same ji when
		/// present.
		/// </summary>
		public void Login(int val=0)
		{
			JSONInput ji=new JSONInput();
			ji.Add (InputKey.Login_Type, val);
			if(platform_instance!=null)
			{	
				platform_instance.Login(ji);
			}

			PlatformInterface platform= GetPlatform<PlatformInterface>();
			if(platform!=null)
			{	
				GetPlatform<PlatformInterface>().Login(ji);
			}
			
		}
		
		/// <summary>
		/// The instance always gets the call when present, whereas the component gets it only when
		/// its BackToLogout flag is 1.
		/// </summary>
		public void Logout()
		{
			JSONInput ji=new JSONInput();
			if(platform_instance!=null)
			{
				platform_instance.Logout(ji);
			}
			PlatformInterface platform= GetPlatform<PlatformInterface>();
			if(platform!=null && platform.HasFlag(JSONOutput.Key.BackToLogout))
			{
				GetPlatform<PlatformInterface>().Logout(ji);
			}
			
			
		}
		/// <summary>
		/// Same path as Login, with Login_Type fixed at 10.
		/// </summary>
		public void SwitchAccount()
		{
			JSONInput ji=new JSONInput();
			ji.Add (InputKey.Login_Type, 10);
			
			if(platform_instance!=null)
			{
				platform_instance.Login(ji);
			}
			PlatformInterface platform= GetPlatform<PlatformInterface>();
			if(platform!=null)
			{
				platform.Login(ji);
			}

		}
		
		internal void OnThirdToken(string token,string sugg_nick)
		{
			Debug.Log("OnThirdToken:"+sugg_nick);
			callback.OnThirdToken(token,sugg_nick);
		}
		
		internal void  OnThirdLoginError(string param)
		{
			callback.OnThirdLoginError(param);
		}
		
		/// <summary>
		/// True when there is no component; otherwise true only after the component has received
		/// OnInitOver.
		/// </summary>
		public bool IsInitOver()
		{
			PlatformInterface platform= GetPlatform<PlatformInterface>();
			if(platform!=null && !platform.IsInitOver())
			{
				return false;
			}
			return true;
		}

		internal void OnThirdLogout()
		{
			callback.OnThirdLogout();
		}

		/// <summary>
		/// Does nothing once config_pre holds evaluate=1; otherwise sends an evaluate event through
		/// Event when a component exists.
		/// </summary>
		public void Evaluate()
		{
			bool evaluate_success= config_pre.GetValue("evaluate")=="1";
			if(evaluate_success)
			{
				return;
			}
			PlatformInterface platform= GetPlatform<PlatformInterface>();
			if(platform!=null)
			{
				JSONInput  ji =new JSONInput();
				ji.Add(InputKey.Event_Type,"evaluate");
				Event(ji);
			}


		}
		
		public void Event(JSONInput ji)
		{
			PlatformPlugin.Event(ji.GetText());
		}

				/// <summary>
				/// Ignores key and returns defalut_result unchanged.
				/// </summary>
				public bool HasFlag(JSONOutput.Key key,bool defalut_result)
				{
			return defalut_result;
		}

		/// <summary>
		/// True when there is no component or its config lacks BackToExit set to 1.
		/// </summary>
		public bool IsBackToLogin()
		{
			PlatformInterface platform= GetPlatform<PlatformInterface>();
			if(platform!=null)
			{
				JSONOutput json = platform.GetConfig();
				return !json.HasFlag(JSONOutput.Key.BackToExit);
			}
			return true;
		}

		public void SetUserInfo(int user_id,string user_name)
		{
			JSONInput ji = new JSONInput();
			
			ji.Add(InputKey.User_ID,user_id.ToString());
			ji.Add(InputKey.User_Name,user_name);
			
			PlatformInterface platform= GetPlatform<PlatformInterface>();
			if(platform!=null)
			{
				platform.SetUserData(ji);
			}
		}

		public bool IsLockOnPay()
		{
			PlatformInterface platform= GetPlatform<PlatformInterface>();
			if(platform!=null && platform.HasFlag(JSONOutput.Key.Pay_Lock))
			{
				return true;
			}			
			return false;
		}

		/// <summary>
		/// Sent through the same SetUserData channel as SetUserInfo, keyed User_Agent_ID.
		/// </summary>
		public void SetAgentUid(string agent_uid)
		{
			JSONInput ji=new JSONInput();
			ji.Add (InputKey.User_Agent_ID,agent_uid);
			PlatformInterface platform= GetPlatform<PlatformInterface>();
			if(platform!=null)
			{
				platform.SetUserData(ji);
			}
		}

		/// <summary>
		/// Reports the login outcome to the component as Event_ID 1 on success or 2 on error,
		/// through SetUserData.
		/// </summary>
		public void OnThirdToken(bool sucess)
		{
			JSONInput ji=new JSONInput();
			ji.Add (InputKey.Event_ID, sucess?InputValue.Event_Login_Sucess:InputValue.Event_Login_Error);
			PlatformInterface platform= GetPlatform<PlatformInterface>();
			if(platform!=null)
			{
				GetPlatform<PlatformInterface>().SetUserData(ji);
			}
		}

		/// <summary>
		/// A flag counts as set only when its config value equals CONFIG_TURE (1); with no
		/// component every flag reads false.
		/// </summary>
		public bool HasFlag(JSONOutput.Key key)
		{
			PlatformInterface platform= GetPlatform<PlatformInterface>();
			if(platform!=null)
			{
				JSONOutput config = platform.GetConfig();
				return config.HasFlag(key);
			}
			
			return false;
		}
		/// <summary>
		/// Returns null both when there is no component and when the plugin replies with empty
		/// text.
		/// </summary>
		public JSONOutput GetUserData(JSONInput ji)
		{
			PlatformInterface platform= GetPlatform<PlatformInterface>();
			if(platform!=null)
			{
				return GetPlatform<PlatformInterface>().GetUserData(ji);
			}
			
			return null;
		}
			public void SetUserData(JSONInput ji)
			{
				PlatformInterface platform= GetPlatform<PlatformInterface>();
				if(platform!=null)
				{
					GetPlatform<PlatformInterface>().SetUserData(ji);
				}
			}
		
		/// <summary>
		/// pay_param carries the receipt from OnPayback, or an empty string when CallSDKPay
		/// completes locally; paystr is the order's Pay_Str.
		/// </summary>
		public delegate void OnThirdPayOver(bool order_result,string item_id,string order_id,string pay_param,string paystr);
	}	
}
