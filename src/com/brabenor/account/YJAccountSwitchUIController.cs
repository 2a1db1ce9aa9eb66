/*
 * Drives the account switch panel, which lists saved accounts for picking or deleting and offers
 * login and registration. Selecting an entry logs in with that stored account through the parent.
 * Deleting one asks the parent to remove it, passing ShowSwitch as the callback so the list can be
 * rebuilt. Registration is offered only while fewer than five accounts are saved, matching the
 * five slots the view pads the list to.
 */
using com.brabenor.ui;
using com.brabenor.tool;

namespace com.brabenor.account
{
	public class YJAccountSwitchUIController : UIControllerM<YJAccountSwitchUIView, AccountUIManager>
	{
		YJAccountUIController account_yj;

		public YJAccountSwitchUIController(YJAccountSwitchUIView view, AccountUIManager ui_menu, YJAccountUIController account_yj):base(view, ui_menu)
		{
			this.account_yj = account_yj;
			// Init must run before any UpdateAccount call, because it creates the item pool.
			view.Init ();
			view.SetEventDelegate<YJAccountSwitchUIView.Event> (OnEvent);
		}

		void OnEvent(YJAccountSwitchUIView.Event evt, params object[] objs)
		{
			switch (evt) 
			{
			case YJAccountSwitchUIView.Event.Close:
				account_yj.CloseAccountSwitch ();
				GlobalObject.instance.PlaySound (SoundGroupType.V2_Normal, 40);
				break;
			case YJAccountSwitchUIView.Event.Login:
				account_yj.ShowAccountLogin ();
				YouMengStatistical.AnalyticsEvent (YouMengStatistical.AnalyticsEventType.Login_User);
				break;
			case YJAccountSwitchUIView.Event.Regist:
				Account[] account = account_yj.GetAccountClient ().GetAccountList ();
				// With five or more saved accounts a limit message is shown instead; the analytics
				// event below is recorded either way.
				if (account.Length < 5) 
				{
					account_yj.ShowAccountRegist ();
				} 
				else 
				{
					GetManager().ShowMessage (AccountManager.instance.GetText ("Account_Regiest_Limited"), new CallbackSingle (OnRegistLimted));
				}
				YouMengStatistical.AnalyticsEvent (YouMengStatistical.AnalyticsEventType.Login_Create);
				break;
			}
		}

		void OnRegistLimted(MessageBox box, params object[] objs)
		{
			box.Destroy ();
		}

		public void ShowSwitch()
		{
			Account[] account = account_yj.GetAccountClient ().GetAccountList ();
			GetView ().UpdateAccount (account, OnSelect, OnDelete);
		}

		void OnSelect(Account account)
		{
			// A null account is ignored; the view builds its padding items with a null account.
			if (account != null) 
			{
				account_yj.LoginExsit (OnLoginExsit, account);
			}
		}

		void OnDelete(Account account)
		{
			if (account != null) 
			{
				account_yj.DeleteAccount (ShowSwitch, account);
			}
		}

		void OnLoginExsit(GameAccount account, int err_code, string err_msg)
		{
			if (err_code != 0) 
			{
				GetManager ().ShowMessage (err_msg, new CallbackSingle (OnLoginExsitFail));
			} 
			else 
			{
				AccountManager.instance.ResponseLogin (account, err_code, err_msg);
			}
		}

		void OnLoginExsitFail(MessageBox box, params object[] objs)
		{
			box.Destroy ();
		}
	}
}
