/*
 * Drives the registration panel. On Send it validates the ID, the password and the confirmation,
 * shows a localized message for the first failure, and otherwise asks the parent's account client
 * to register. A server error is shown as-is; on success, closing the message box opens the login
 * panel filled with the new account's credentials. Close returns to the account switch panel via
 * the parent.
 */
using com.brabenor.ui;
using com.brabenor.tool;

namespace com.brabenor.account
{
	public class YJAccountRegistUIController : UIControllerM<YJAccountRegistUIView, AccountUIManager>
	{
		YJAccountUIController account_yj;

		public YJAccountRegistUIController(YJAccountRegistUIView view, AccountUIManager ui_menu, YJAccountUIController account_yj):base(view, ui_menu) 
		{
			this.account_yj = account_yj;
			view.SetEventDelegate<YJAccountRegistUIView.Event>(OnEvent);
			view.Init ();
		}

		void OnEvent(YJAccountRegistUIView.Event evt, params object[] objs)
		{
			switch (evt) 
			{
			case YJAccountRegistUIView.Event.Send:
				YJAccountRegistUIView view = this.GetView ();
				string id = view.GetInputID ();
				string password = view.GetInputPassword ();
				string password2 = view.GetInputPasswordConfirm ();

				// Checks stop at the first failure, so an empty ID is reported even when the
				// passwords also mismatch.
				if (string.IsNullOrEmpty (id)) 
				{
					GetManager ().ShowMessage (AccountManager.instance.GetText("Account_Null_ID"), new CallbackSingle (OnMessageClose));
				} 
				else if (string.IsNullOrEmpty (password)) 
				{
					GetManager ().ShowMessage (AccountManager.instance.GetText("Account_Null_Password"), new CallbackSingle (OnMessageClose));
				} 
				else if (password != password2) 
				{
					GetManager ().ShowMessage (AccountManager.instance.GetText("Account_Password_Confirm"), new CallbackSingle (OnMessageClose));
				} 
				else 
				{
					account_yj.GetAccountClient ().Regist (id, password, OnRegist);
				}
				break;
			case YJAccountRegistUIView.Event.Close:
				account_yj.CloseAccountRegist ();
				GlobalObject.instance.PlaySound (SoundGroupType.V2_Normal, 40);
				break;
			}
		}

		void OnMessageClose(MessageBox box, params object[] objs)
		{
			box.Destroy ();
		}

		void OnRegist(Account account, int err_code, string err_msg)
		{
			if (err_code != 0) 
			{
				GetManager ().ShowMessage (err_msg, new CallbackSingle (OnMessageClose));
			} 
			else 
			{
				GetManager ().ShowMessage (AccountManager.instance.GetText("Account_Regist_Sucess"), new CallbackSingle (OnRegistOver, account));
			}
		}

		/// <summary>
		/// objs[0] is the account passed by OnRegist; it fills the login panel with the new
		/// credentials.
		/// </summary>
		void OnRegistOver(MessageBox box, params object[] objs)
		{
			Account account = objs [0] as Account;
			GetManager().ShowAccountLoginDirect (account.GetUserName(), account.GetPWD());
			box.Destroy ();
		}
	}
}
