/*
 * Holds the inspector-assigned sub-views that YJAccountUIController reads in its constructor to
 * build its child controllers and the over-login view.
 */
using UnityEngine;
using com.brabenor.ui;
using System;

namespace com.brabenor.account
{
	[Serializable]
	public class YJAccountUIView : UIViewM
	{
		[SerializeField]
		public YJLoginUIView view_yj;
		[SerializeField]
		public YJLoginNewUIView view_yj_new;
		[SerializeField]
		public YJAccountSwitchUIView view_switch;
		[SerializeField]
		public YJAccountLoginUIView view_account;
		[SerializeField]
		public YJAccountRegistUIView view_regist;
		[SerializeField]
		public UIViewM view_over_login;
		void Start()
		{

		}
	}
}
