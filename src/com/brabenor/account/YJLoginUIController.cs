/*
 * Connects YJLoginUIView to YJAccountUIController: view events start an existing-account, guest or
 * account-form login, and the login callbacks send success to AccountManager.ResponseLogin or show
 * the error in a message box that is destroyed when closed. SetPlatform picks the single or YJ
 * layout and then fills the buttons from the last saved account.
 */
using com.brabenor.tool;
using com.brabenor.ui;
using UnityEngine;
namespace com.brabenor.account
{
	public class YJLoginUIController : UIControllerM<YJLoginUIView, AccountUIManager>
	{
		private YJAccountUIController account_yj;
		private com.brabenor.platform.PlatformProcess com;
		public YJLoginUIController(YJLoginUIView view_login, AccountUIManager ui_menu, YJAccountUIController account_yj)
				: base(view_login, ui_menu)
		{
			this.account_yj = account_yj;
			view_login.SetEventDelegate<YJLoginUIView.Event>(OnEvent);
			view_login.Init();
		}
		private void OnEvent(YJLoginUIView.Event evt, params object[] objs)
		{
			switch (evt)
			{
				case YJLoginUIView.Event.EnterExsit:
					TestTool.Log("Account", "OnAccount Exsit Click");
					Account account = account_yj.GetAccountClient().GetLastAccount();
					account_yj.LoginExsit(OnLoginExsit, account);
					break;
				case YJLoginUIView.Event.EnterGuest:
					// The guest button first reuses the last saved account if there is one, and
					// only logs in as a new guest when none is stored.
					Account account2 = account_yj.GetAccountClient().GetLastAccount();
					if (account2 != null)
					{
						account_yj.LoginExsit(OnLoginExsit, account2);
					}
					else
					{
						account_yj.LoginGuest(OnLoginGuest);
					}
					break;
				case YJLoginUIView.Event.EnterAccount:
					account_yj.ShowAccountLogin();
					break;
			}
		}
		public void OnLoginExsit(GameAccount account, int err_code, string err_msg)
		{
			TestTool.Log("Account", "OnLoginExsit:" + account + "  " + err_code);
			// Any non-zero err_code is a failure; only 0 hands the account to AccountManager.
			if (err_code != 0)
			{
				GetManager().ShowMessage(err_msg, new CallbackSingle(OnLoginExsitFail));
			}
			else
			{
				AccountManager.instance.ResponseLogin(account, err_code, err_msg);
			}
		}
		private void OnLoginExsitFail(MessageBox box, object[] objs)
		{
			box.Destroy();
		}
		public void OnLoginGuest(GameAccount account, int err_code, string err_message)
		{
			if (err_code != 0)
			{
				GetManager().ShowMessage(err_message, new CallbackSingle(OnMessageClose));
			}
			else
			{
				AccountManager.instance.ResponseLogin(account, err_code, err_message);
			}
		}
		public void OnLoginAccount(GameAccount account, int err_code, string err_msg)
		{
			if (err_code != 0)
			{
				GetManager().ShowMessage(err_msg, new CallbackSingle(OnMessageClose));
			}
			else
			{
				AccountManager.instance.ResponseLogin(account, err_code, err_msg);
			}
		}
		private void OnMessageClose(MessageBox box, object[] objs)
		{
			box.Destroy();
		}
		public void UpdateAccount()
		{
			Account account = account_yj.GetAccountClient().GetLastAccount();
			// With no stored account the guest button is shown; otherwise the existing-account
			// button, given the account's user name.
			if (account == null)
			{
				GetView().ShowGuestButton();
			}
			else
			{
				GetView().ShowAccountExsitButton(account.GetUserName());
			}
		}
		internal void SetPlatform(com.brabenor.platform.PlatformProcess com, bool single)
		{
			this.com = com;
			if (single)
			{
				GetView().ShowSingleLogin();
			}
			else
			{
				GetView().ShowYJLogin();
			}
			// Refreshed after the layout change so the buttons match the stored account.
			UpdateAccount();
		}
	}
}
