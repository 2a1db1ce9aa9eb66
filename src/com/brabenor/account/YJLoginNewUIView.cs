/*
 * Login screen with enter, guest, switch and platform buttons, each raising an Event through
 * CallEvent. Unless a click or ShowPlatformLogin(true) clears auto_login first, Update counts down
 * and raises Enter or EnterGuest by itself, choosing by which enter button the Show methods left
 * active. Callers fill the account label and pick the layout through the Show methods.
 */
using System;
using com.brabenor.ui;
using UnityEngine;
namespace com.brabenor.account
{
	[Serializable]
	public class YJLoginNewUIView : UIViewM
	{
		[SerializeField]
		private GameObject btn_enter;
		[SerializeField]
		private GameObject btn_enter_guest;
		[SerializeField]
		private GameObject btn_switch;
		[SerializeField]
		private GameObject btn_platform;
		[SerializeField]
		private Transform trans_ori;
		[SerializeField]
		private Transform trans_ex;
		[SerializeField]
		private UILabel label_curr_account;
		[SerializeField]
		private UILabel label_curr_account_title;
		private const int offset = 300;
		/// <summary>
		/// Static, so the flag is shared by every instance and, once cleared, stays cleared for
		/// later openings of the screen.
		/// </summary>
		private static bool auto_login = true;
		/// <summary>
		/// Static seconds left before auto-login, counted down in Update and not reset by this
		/// class.
		/// </summary>
		private static float duration_auto_login = 2;
		public enum Event
		{
			Enter,
			EnterGuest,
			Switch,
			Platform
		}
		private void Start()
		{
			UITool.RegistClickFun(btn_enter, OnEnter);
			UITool.RegistClickFun(btn_enter_guest, OnEnterGuest);
			UITool.RegistClickFun(btn_switch, OnSwitch);
			UITool.RegistClickFun(btn_platform, OnPlatform);
		}
		private void OnPlatform(GameObject go)
		{
			auto_login = false;
			CallEvent(Event.Platform);
		}
		private void Update()
		{
			if (auto_login)
			{
				duration_auto_login -= Time.deltaTime;
				// At a steady 0.02 s per frame the value reaches 0 after 100 frames and fires on
				// about the 101st, since the test is strictly below zero.
				if (duration_auto_login < 0)
				{
					auto_login = false;
					if (btn_enter.activeInHierarchy)
					{
						CallEvent(Event.Enter);
					}
					else
					{
						CallEvent(Event.EnterGuest);
					}
				}
			}
		}
		private void OnSwitch(GameObject go)
		{
			auto_login = false;
			CallEvent(Event.Switch);
		}
		private void OnEnterGuest(GameObject go)
		{
			auto_login = false;
			CallEvent(Event.EnterGuest);
		}
		private void OnEnter(GameObject go)
		{
			auto_login = false;
			CallEvent(Event.Enter);
		}
		private void OnMoreGame(GameObject go)
		{
		}
		/// <summary>
		/// Shows the account's enter button and hides the guest one, so auto-login would raise
		/// Enter.
		/// </summary>
		public void ShowAccountExsitButton(string p)
		{
			label_curr_account.text = p;
			btn_enter.SetActive(true);
			btn_enter_guest.SetActive(false);
			SetCurrAccountTitle();
		}
		/// <summary>
		/// The opposite of ShowAccountExsitButton, so auto-login would raise EnterGuest.
		/// </summary>
		public void ShowGuestButton(string p)
		{
			label_curr_account.text = p;
			btn_enter.SetActive(false);
			btn_enter_guest.SetActive(true);
			SetCurrAccountTitle();
		}
		private void SetCurrAccountTitle()
		{
			label_curr_account_title.text = AccountManager.instance.GetText("Account_Curr");
		}
		internal void ShowSingleLogin()
		{
			btn_switch.SetActive(false);
			btn_enter_guest.SetActive(false);
			btn_enter.SetActive(true);
		}
		internal void ShowYJLogin()
		{
			btn_switch.SetActive(true);
		}
		/// <summary>
		/// Showing the platform button (p) also cancels auto-login; p moves both enter buttons to
		/// the trans_ex slot, otherwise back to trans_ori.
		/// </summary>
		internal void ShowPlatformLogin(bool p)
		{
			if (p)
			{
				auto_login = false;
				btn_enter.transform.position = trans_ex.position;
				btn_enter.transform.localScale = trans_ex.localScale;
				btn_enter_guest.transform.position = trans_ex.position;
				btn_enter_guest.transform.localScale = trans_ex.localScale;
			}
			else
			{
				btn_enter.transform.position = trans_ori.position;
				btn_enter.transform.localScale = trans_ori.localScale;
				btn_enter_guest.transform.position = trans_ori.position;
				btn_enter_guest.transform.localScale = trans_ori.localScale;
			}
			btn_platform.SetActive(p);
		}
	}
}
