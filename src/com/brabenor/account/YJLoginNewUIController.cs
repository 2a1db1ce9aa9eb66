/*
 * Drives the entry login screen. ShowLogin stores the platform process and, depending on its login
 * type, shows either the account entry with the last saved user's name or a guest label, or a
 * single-login layout, and toggles the platform button. Both enter events start the game through
 * the parent, and Switch opens the account switch panel. Platform calls Login on the process saved
 * by ShowLogin, so ShowLogin must run first.
 */
using com.brabenor.ui;
using com.brabenor.platform;
using UnityEngine;

namespace com.brabenor.account
{
	public class YJLoginNewUIController : UIControllerM<YJLoginNewUIView, AccountUIManager>
	{
		YJAccountUIController account_yj;
		PlatformProcess platform = null;
		public YJLoginNewUIController(YJLoginNewUIView view_login, AccountUIManager ui_menu, YJAccountUIController account_yj):base(view_login, ui_menu) 
		{
			this.account_yj = account_yj;
			view_login.SetEventDelegate<YJLoginNewUIView.Event> (OnEvent);
		}

		void OnEvent(YJLoginNewUIView.Event evt, params object[] objs)
		{
			switch (evt) 
			{
			case YJLoginNewUIView.Event.Enter:
			case YJLoginNewUIView.Event.EnterGuest:
				account_yj.StartGame ();
				break;
			case YJLoginNewUIView.Event.Switch:
				account_yj.ShowAccountSwitch ();
				YouMengStatistical.AnalyticsEvent (YouMengStatistical.AnalyticsEventType.Login_Change);
				break;
			case YJLoginNewUIView.Event.Platform:
				platform.Login (0);
				break;
			}
		}

		void OnStartClick(UnityEngine.GameObject go)
		{
			account_yj.StartGame ();
		}

		public void UpdateAccount()
		{
			Account account = account_yj.GetAccountClient ().GetLastAccount ();
			// Without a saved account the button shows the localized no-account text; otherwise it
			// shows the last account's user name.
			if (account == null) 
			{
				GetView ().ShowGuestButton (AccountManager.instance.GetText("Account_None"));
			} 
			else 
			{
				GetView ().ShowAccountExsitButton (account.GetUserName ());
			}
		}

		internal void ShowLogin(com.brabenor.platform.PlatformProcess platform)
		{
			com.brabenor.platform.PlatformLoginType type = platform.GetPlatformLoginType ();
			this.platform = platform;
			// Any other login type leaves the view unchanged apart from storing the platform.
			switch (type) 
			{
			case PlatformLoginType.NOT_LOGIN_YJ:
				GetView ().ShowYJLogin ();
				this.UpdateAccount ();
				GetView ().ShowPlatformLogin (false);
				break;
			case PlatformLoginType.LOGIN_SINGLE:
				GetView ().ShowSingleLogin ();	
				GetView ().ShowPlatformLogin (false);
				break;
			case PlatformLoginType.NOT_LOGIN_YJ_PLATFORM:
				GetView ().ShowYJLogin ();
				this.UpdateAccount ();
				GetView ().ShowPlatformLogin (true);
				break;
			}
		}
	}
}
