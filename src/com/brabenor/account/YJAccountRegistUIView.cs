/*
 * Unity component behind the registration panel: Start wires Send and Close to CallEvent, and the
 * controller pulls the three input values through the getters when Send arrives.
 */
using UnityEngine;
using System;
using com.brabenor.ui;
using com.brabenor.tool;

namespace com.brabenor.account
{
	[Serializable]
	public class YJAccountRegistUIView : UIViewM
	{
		public enum Event
		{
			Close,
			Send
		}

		[SerializeField]
		GameObject btn_send;
		[SerializeField]
		GameObject btn_close;

		[SerializeField]
		UILabel label_title_id;
		[SerializeField]
		UILabel label_title_pw;
		[SerializeField]
		UILabel label_title_pwc;

		[SerializeField]
		UIInput input_id;
		[SerializeField]
		UIInput input_password;
		[SerializeField]
		UIInput input_password_confirm;

		void Start()
		{
			UITool.RegistClickFun (btn_send, OnSend);
			UITool.RegistClickFun (btn_close, OnClose);
			UITool.SetUIInput (input_id);
			UITool.SetUIInput (input_password);
			UITool.SetUIInput (input_password_confirm);
		}

		void OnClose(GameObject go)
		{
			this.CallEvent (Event.Close);
		}

		void OnSend(GameObject go)
		{
			this.CallEvent (Event.Send);
		}

		internal string GetInputID()
		{
			return input_id.value;
		}

		internal string GetInputPassword()
		{
			return input_password.value;
		}

		internal string GetInputPasswordConfirm()
		{
			return input_password_confirm.value;
		}

		/// <summary>
		/// Blanks all three inputs, refreshing each label so the cleared value is displayed.
		/// </summary>
		internal void Init()
		{
			input_id.value = string.Empty;
			input_id.UpdateLabel ();
			input_password.value = string.Empty;
			input_password.UpdateLabel ();
			input_password_confirm.value = string.Empty;
			input_password_confirm.UpdateLabel ();
			// The localized title needs at least three '|'-separated parts, used for the ID,
			// password and confirmation labels in that order; the login view reads the same key
			// but uses only the first two.
			string[] v = AccountManager.instance.GetText ("Account_Title").Split ('|');
			label_title_id.text = v [0];
			label_title_pw.text = v [1];
			label_title_pwc.text = v [2];
		}
	}
}
