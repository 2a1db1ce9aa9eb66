/*
 * Drives the account login panel by routing the view's Close, Login and Regist events. Before
 * asking the parent YJAccountUIController's account client to log in, it checks that the typed ID
 * and password are not empty. A nonzero error code shows the server message in a box that destroys
 * itself on close. A zero code hides the panel and passes the account to
 * AccountManager.instance.ResponseLogin.
 */
using com.brabenor.ui;
using com.brabenor.tool;

namespace com.brabenor.account
{
	public class YJAccountLoginUIController : UIControllerM<YJAccountLoginUIView, AccountUIManager>
	{
		YJAccountUIController account_yj;

		public YJAccountLoginUIController(YJAccountLoginUIView view, AccountUIManager ui_menu, YJAccountUIController account_yj):base(view, ui_menu) 
		{
			this.account_yj = account_yj;
			// Registers OnEvent to receive the view's Close, Login and Regist events; Init then
			// blanks both inputs and loads the field titles.
			view.SetEventDelegate<YJAccountLoginUIView.Event>(OnEvent);
			view.Init();
		}

		void OnEvent(YJAccountLoginUIView.Event evt, params object[] objs)
		{
			switch (evt) 
			{
			case YJAccountLoginUIView.Event.Close:
				account_yj.CloseAccountLogin ();
				GlobalObject.instance.PlaySound (SoundGroupType.V2_Normal, 40);
				break;
			case YJAccountLoginUIView.Event.Login:
				string id = this.GetView ().GetInputID ();
				string password = this.GetView ().GetPassword ();
				// The inputs are read at click time, so whatever SetDefault or the dropdown put
				// there is what gets submitted.
				this.LoginDirect (id, password);
				break;
			case YJAccountLoginUIView.Event.Regist:
				account_yj.ShowAccountRegist ();
				break;
			}
		}

		void OnCloseClick(UnityEngine.GameObject go)
		{
			account_yj.CloseAccountLogin ();
			GlobalObject.instance.PlaySound (SoundGroupType.V2_Normal, 40);
		}

		void OnLoginClick(UnityEngine.GameObject go)
		{
			string id = this.GetView ().GetInputID ();
			string password = this.GetView ().GetPassword ();
			LoginDirect (id, password);
		}

		void OnMessageClose(MessageBox box, params object[] objs)
		{
			box.Destroy ();
		}

		void OnLogin(GameAccount account, int err_code, string err_msg)
		{
			TestTool.Log ("Account", "OnLogin:"+account+"  "+err_code+"  "+err_msg);
			// The panel is hidden only on success; on failure it stays open with the typed values
			// so the user can retry.
			if (err_code != 0) 
			{
				GetManager ().ShowMessage (err_msg, new CallbackSingle (OnMessageClose));
			} 
			else 
			{
				this.Hide ();
				AccountManager.instance.ResponseLogin (account, err_code, err_msg);
			}
		}

		void OnRegistClick(UnityEngine.GameObject go)
		{
			this.account_yj.ShowAccountRegist ();
		}

		void OnPasswordClick(UnityEngine.GameObject go)
		{

		}

		internal void SetDefault(Account[] accounts)
		{
			this.GetView ().SetDefault (accounts);
		}

		internal void ClearPassword()
		{
			this.GetView().ClearPassword ();
		}

		internal void LoginDirect(string id, string password)
		{
			if (string.IsNullOrEmpty (id)) 
			{
				GetManager ().ShowMessage (AccountManager.instance.GetText("Account_Null_ID"), new CallbackSingle (OnMessageClose));
			} 
			else if (string.IsNullOrEmpty (password)) 
			{
				GetManager ().ShowMessage (AccountManager.instance.GetText("Account_Null_Password"), new CallbackSingle (OnMessageClose));
			} 
			else 
			{
				this.account_yj.GetAccountClient ().LoginAccount (id, password, OnLogin);
			}
		}
	}
}
