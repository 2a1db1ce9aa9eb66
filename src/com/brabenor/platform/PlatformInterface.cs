/*
 * Declares the contract a platform-specific implementation fulfils (setup with a config, login,
 * logout, more-games, pay, and reporting its class name and type), plus enums used as request keys
 * and type codes. InputKey member names become dictionary keys through ToString when added to a
 * JSONInput.
 */
using UnityEngine;
using com.brabenor.tool;

namespace com.brabenor.platform
{
	public interface IPlatformInstance
	{
		void InitPlatform(JSONInput ji,Config config);
		void Login(JSONInput ji);
		void Logout(JSONInput ji);
		void MoreGame(JSONInput ji);
		void Pay(JSONInput ji,Payorder order);
		string GetClassName();
		int GetPlatformType();
	}
	public enum InputKey
	{
		Gameobject,
		App_ID,
		App_Key,
		App_Name,
		App_Ex,
		
		Login_Type,
		Login_Notify,
		
		Order_ID,
		Order_EX,
		Pay_Type,
		Pay_Notify,
		Product_ID,
		Product_Price,
		Product_Name,
		Product_Description,

		User_ID,
		User_Name,
		User_EX,
		User_Agent_ID,

		Share_Enable,
		Share_Self,
		Event_ID,
		Event_Type,
		Event_EX,
		
		Server_ID,
		User_Config,
		Release,
		App_EX,url_server,Token,Debug,bitShow,Appleid,Ali_NotifyURL,Query_Type,Release_Enable,
	}
	

	public enum PlatformLoginType
	{
		None=0,
		Direct=1,//direct
		Account_Single=2,//account single top
		Account=3,//acount system top
	
		MSDK=4, //only android
		YJ=5,		
		YJSingle=6,
		YJ_EX=7,  //switch acount
		SHENGYU=8,
		SHENGYUTV=9,
		/// <summary>
		/// These aliases reuse the numbers above, so for example Initing, NOT_LOGIN_YJ and YJ are
		/// all 5 and compare equal.
		/// </summary>
		Account_One=Account_Single,Initing=YJ,Dismatching=YJSingle,Changing=YJ_EX,
		NOT_LOGIN_YJ=YJ,LOGIN_SINGLE=YJSingle,NOT_LOGIN_YJ_PLATFORM=YJ_EX,
	}
	public enum PlatformPayType
	{
		PAY_DIRECT = 0,			//直接购买
		PAY_YJ = 1,
		PAY_IPAY = 2,				//IPAY接口
		Online = 3,
		Offline = 4,
		Default = PAY_DIRECT, MM = Offline, Android = Online,
	}	
}
