/*
 * Unity component behind the login panel: Start wires the buttons so each raises Close, Login or
 * Regist through CallEvent, and the controller reads the inputs through the getters. SetDefault
 * pre-fills the inputs from the saved account array and lists its user names in a dropdown, and
 * OnPopSelect copies a chosen account back into the inputs. The lock object is shown when the
 * dropdown opens and hidden when it is tapped or after a selection.
 */
using UnityEngine;
using System;
using com.brabenor.ui;
using com.brabenor.tool;

namespace com.brabenor.account
{
	[Serializable]
	public class YJAccountLoginUIView : UIViewM
	{
		public enum Event
		{
			Close,
			Login,
			Regist
		}

		[SerializeField]
		GameObject btn_login;
		[SerializeField]
		GameObject btn_regist;
		[SerializeField]
		GameObject btn_close;

		[SerializeField]
		UILabel label_title_id;
		[SerializeField]
		UILabel label_title_password;

		[SerializeField]
		UIInput input_id;
		[SerializeField]
		UIInput input_password;

		[SerializeField]
		UIPopupList poplist_id;
		[SerializeField]
		GameObject btn_poplist;
		[SerializeField]
		GameObject poplist_lock;
		Account[] accounts;

		void Start()
		{
			UITool.RegistClickFun (btn_poplist, OnPopAccount);
			UITool.RegistClickFun (poplist_lock, OnPopLock);
			UITool.RegistClickFun (btn_login, OnLogin);
			UITool.RegistClickFun (btn_regist, OnRegist);
			UITool.RegistClickFun (btn_close, OnClose);
			poplist_lock.gameObject.SetActive (false);
			UITool.SetUIInput (input_id);
			UITool.SetUIInput (input_password);
		}

		void OnClose(GameObject go)
		{
			this.CallEvent (Event.Close);
		}

		void OnRegist(GameObject go)
		{
			this.CallEvent (Event.Regist);
		}

		void OnLogin(GameObject go)
		{
			this.CallEvent (Event.Login);
		}

		void OnPopLock(GameObject go)
		{
			this.poplist_lock.SetActive (false);
		}

		void OnPopAccount(GameObject go)
		{
			this.poplist_lock.gameObject.SetActive (true);
			this.poplist_id.Show ();
		}

		public void ClearPassword()
		{
			input_password.value = string.Empty;
			input_password.UpdateLabel ();
		}

		internal void SetDefault(Account[] accounts)
		{
			if (accounts.Length > 0) 
			{
				// The array's last element is used for pre-filling; with three accounts, index 2
				// supplies both the name and the password.
				input_id.value = accounts [accounts.Length-1].GetUserName ();
				input_password.value = accounts [accounts.Length-1].GetPWD ();
			} 
			else 
			{
				input_id.value = string.Empty;
				input_password.value = string.Empty;
			}
			btn_poplist.SetActive (false);
			poplist_id.Clear ();
			// Iterating backwards puts the last account at the top of the dropdown, matching the
			// pre-filled entry.
			for (int i = accounts.Length -1; i >= 0; i--) 
			{
				poplist_id.AddItem (accounts [i].GetUserName());
			}

			this.accounts = accounts;
		}

		internal string GetInputID()
		{
			return input_id.value;
		}

		internal string GetPassword()
		{
			return input_password.value;
		}

		internal void Init()
		{
			input_id.value = string.Empty;
			input_id.UpdateLabel ();
			input_password.value = string.Empty;
			input_password.UpdateLabel ();
			// The localized title must hold at least two '|'-separated parts: the first labels the
			// ID field and the second labels the password field.
			string[] v = AccountManager.instance.GetText ("Account_Title").Split ('|');
			label_title_id.text = v [0];
			label_title_password.text = v [1];
		}

		public void OnPopSelect()
		{
			string id = this.poplist_id.value;
			poplist_lock.gameObject.SetActive (false);
			Account closed = null;
			// Matches by user name and takes the first hit, so duplicate names resolve to the
			// earliest array entry; no match leaves the inputs unchanged.
			for (int i = 0; i < accounts.Length; i++) 
			{
				if (accounts [i].GetUserName () == id) 
				{
					closed = accounts [i];
					break;
				}
			}
			if (closed != null) 
			{
				this.input_id.value = closed.GetUserName ();
				this.input_password.value = closed.GetPWD ();
			}
		}
	}
}
