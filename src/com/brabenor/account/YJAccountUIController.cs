/*
 * Parent controller of the account UI. Its constructor builds the login, registration, switch and
 * two platform-login child controllers from the view's sub-views, passing itself so each child can
 * navigate and reach the account client, then hides all five. SetAccountClient must be called
 * before anything that touches the client, since that field starts null. The Show and Close
 * methods swap which child panel is visible, and closing login or registration returns to the
 * switch panel. StartGame logs in with the last saved account if there is one, otherwise as a
 * guest; the login callbacks here hand successes to AccountManager.instance.ResponseLogin and show
 * failures as messages.
 */
using com.brabenor.ui;
using com.brabenor.platform;

namespace com.brabenor.account
{
	public class YJAccountUIController : UIControllerM<YJAccountUIView, AccountUIManager>
	{
		private IAccountClient am = null;
		private YJLoginUIController controller_yj;
		private YJLoginNewUIController controller_yj_new;
		private YJAccountLoginUIController controller_account;
		private YJAccountRegistUIController controller_regist;
		private YJAccountSwitchUIController controller_accout_switch;
		private UIViewM view_over_login;

		public YJAccountUIController(YJAccountUIView view, AccountUIManager ui_menu):base(view, ui_menu) 
		{
			controller_account = new YJAccountLoginUIController (view.view_account, ui_menu, this);
			controller_regist = new YJAccountRegistUIController (view.view_regist, ui_menu, this);
			controller_yj = new YJLoginUIController (view.view_yj, ui_menu, this);
			controller_yj_new = new YJLoginNewUIController (view.view_yj_new, ui_menu, this);
			controller_accout_switch = new YJAccountSwitchUIController(view.view_switch, ui_menu, this);
			view_over_login = view.view_over_login;

			controller_yj.Hide ();
			controller_yj_new.Hide();
			controller_account.Hide ();
			controller_regist.Hide ();
			controller_accout_switch.Hide ();
		}

		internal void SetAccountClient(IAccountClient account)
		{
			this.am = account;
		}

		internal void ShowAccountLogin()
		{
			// The list is read first so SetDefault can pre-fill the inputs after the panel is
			// shown.
			Account[] accounts = am.GetAccountList ();
			controller_accout_switch.Hide ();
			controller_regist.Hide ();
			controller_account.Show ();
			controller_account.SetDefault (accounts);
		}

		void ShowOverLogin()
		{
			view_over_login.Show ();
		}

		internal void LoginDirect(string id, string password)
		{
			controller_account.LoginDirect (id, password);
		}

		internal void CloseAccountLogin()
		{
			controller_account.Hide ();
			controller_accout_switch.Show ();
		}

		void HideOverLogin()
		{
			view_over_login.Hide ();
		}

		internal void ShowAccountRegist()
		{
			controller_account.Hide ();
			controller_accout_switch.Hide ();
			controller_regist.Show ();
		}

		internal void CloseAccountRegist()
		{
			controller_regist.Hide ();
			controller_accout_switch.Show ();
		}

		internal void ShowLogin(PlatformProcess p )
		{
			controller_yj_new.Show ();
			controller_yj_new.ShowLogin (p);
		}
			
		internal IAccountClient GetAccountClient()
		{
			return am;
		}

		internal void ShowAccountSwitch()
		{
			// The over-login view is shown together with the switch panel and hidden again by
			// CloseAccountSwitch; ShowSwitch rebuilds the list from the client each time.
			this.ShowOverLogin ();
			this.controller_accout_switch.Show ();
			this.controller_accout_switch.ShowSwitch ();
		}

		internal void LoginGuest(AccountClient.OnLoginCallback fun)
		{
			am.LoginGuest (fun);
		}

		internal void LoginExsit(AccountClient.OnLoginCallback fun, Account account)
		{
			am.LoginExsit (fun, account);
		}

		internal void DeleteAccount(AccountClient.OnDeleteAccountCallback delete, Account account)
		{
			// The switch controller passes its ShowSwitch as the callback so the list can be
			// rebuilt.
			am.OnDeleteAccount (delete, account);
		}

		internal  void CloseAccountSwitch()
		{
			this.HideOverLogin ();
			this.controller_accout_switch.Hide ();
		}

		internal void StartGame()
		{
			Account account = GetAccountClient ().GetLastAccount ();
			// Whatever GetLastAccount returns is logged back in, and a null result falls back to a
			// guest login; the analytics event is recorded in both cases.
			if (account != null) 
			{
				this.LoginExsit (OnLoginExsit, account);
			} 
			else 
			{
				this.LoginGuest (OnLoginGuest);
			}
			YouMengStatistical.AnalyticsEvent (YouMengStatistical.AnalyticsEventType.Login_Start);
		}

		public void OnLoginExsit(GameAccount account, int err_code, string err_msg)
		{
			com.brabenor.tool.TestTool.Log ("Account", "OnLoginExsit:"+account + "  "+err_code);
			// On failure the message box only closes itself and no panel changes, so the user
			// stays on the current screen.
			if (err_code != 0) 
			{
				GetManager().ShowMessage (err_msg, new CallbackSingle (OnLoginExsitFail));
			} 
			else 
			{
				AccountManager.instance.ResponseLogin(account, err_code, err_msg);
			}
		}

		public void OnLoginGuest(GameAccount account, int err_code, string err_message)
		{	
			if (err_code != 0) 
			{
				GetManager().ShowMessage (err_message, new CallbackSingle (OnMessageClose));
			} 
			else 
			{
				AccountManager.instance.ResponseLogin (account, err_code, err_message);
			}
		}

		void OnLoginExsitFail(MessageBox box, params object[] objs)
		{
			box.Destroy ();
		}

		void OnMessageClose(MessageBox box, params object[] objs)
		{
			box.Destroy ();
		}

		public void OnLoginAccount(GameAccount account, int err_code, string err_msg)
		{
			if (err_code != 0) 
			{
				GetManager().ShowMessage (err_msg, new CallbackSingle (OnMessageClose));
			} 
			else 
			{
				AccountManager.instance.ResponseLogin (account, err_code, err_msg);
			}
		}
	}
}
