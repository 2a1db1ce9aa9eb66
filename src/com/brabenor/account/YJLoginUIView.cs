/*
 * Login view with guest, account and existing-account buttons, each raising its Event through
 * CallEvent for the controller. The Show methods toggle which of the guest and existing-account
 * buttons is visible and adjust the layout.
 */
using System;
using com.brabenor.ui;
using UnityEngine;
namespace com.brabenor.account
{
	[Serializable]
	public class YJLoginUIView : UIViewM
	{
		[SerializeField]
		private GameObject btn_enter_guest;
		[SerializeField]
		private GameObject btn_enter_account;
		[SerializeField]
		private GameObject btn_enter_account_exsit;
		[SerializeField]
		private UILabel label_switch;
		private const int offset = 300;

		public enum Event
		{
			EnterGuest,
			EnterAccount,
			EnterExsit
		}

		public void ShowAccountExsitButton(string p)
		{
			btn_enter_guest.gameObject.SetActive(false);
			btn_enter_account_exsit.gameObject.SetActive(true);
		}

		private void Start()
		{
			UITool.RegistClickFun(btn_enter_guest, OnEnterGuest);
			UITool.RegistClickFun(btn_enter_account, OnEnterAccount);
			UITool.RegistClickFun(btn_enter_account_exsit, OnEnterExsit);
		}
		private void OnEnterGuest(GameObject go)
		{
			CallEvent(Event.EnterGuest);
		}
		private void OnEnterAccount(GameObject go)
		{
			CallEvent(Event.EnterAccount);
		}
		private void OnEnterExsit(GameObject go)
		{
			CallEvent(Event.EnterExsit);
		}
		private void OnMoreGame(GameObject go)
		{

		}

		/// <summary>
		/// Reverse of ShowAccountExsitButton.
		/// </summary>
		public void ShowGuestButton()
		{
			btn_enter_guest.gameObject.SetActive(true);
			btn_enter_account_exsit.gameObject.SetActive(false);
		}

		/// <summary>
		/// Hides the account button and centers the other two at x 0, both placed at the guest
		/// button's y and z.
		/// </summary>
		internal void ShowSingleLogin()
		{
			btn_enter_account.SetActive(false);
			Vector3 v = btn_enter_guest.transform.localPosition;
			btn_enter_guest.transform.localPosition = new Vector3(0, v.y, v.z);
			btn_enter_account_exsit.transform.localPosition = new Vector3(0, v.y, v.z);
		}

		internal void ShowYJLogin()
		{
		}

		internal void Init()
		{
			// Init is called from the controller's constructor to set the switch label's localized
			// text.
			label_switch.text = AccountManager.instance.GetText("Account_Switch");
		}
	}
}
