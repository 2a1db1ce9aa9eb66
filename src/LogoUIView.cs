/*
 * Drives the login screen's buttons and labels. RegistBtn stores the help and panel delegates and
 * registers the click handlers. It also sets the starting layout, with buttons at default_x and
 * exit and more-game hidden, fills the advice text and shows the terms button per a global switch.
 * The terms callback comes separately through RegistTermsOfService, so it must be set before that
 * button is clicked. SetLogo later fills the version and contact labels and lays the buttons out
 * again from GlobalUI.instance.com.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.tool;
using com.brabenor.commonality;
using System;
using com.brabenor.account;

[System.Serializable]
public class LogoUIView : UIView{


	[SerializeField]
	private GameObject btn_help;
	[SerializeField]
    private GameObject btn_more_game;
	[SerializeField]
	private GameObject btn_exit;
	[SerializeField]
	private GameObject btn_terms_of_service;
	[SerializeField]
	private UITexture logo_;
	[SerializeField]
	private UILabel version_;
	[SerializeField]
	private UILabel phone_;
	[SerializeField]
	private UILabel qq_;
	[SerializeField]
	private UILabel mail_;
	[SerializeField]
	private UILabel advice_;
	[SerializeField]
	private GameObject buttons;
	private Action help_fun;
	private Action<CommonalityAction> mail_fun;
	private Action terms_fun;
	private bool isShowExitBtn;

	/// <summary>
	/// Local x of the buttons container when the exit button is hidden; SetButtons uses 0 when it
	/// is shown.
	/// </summary>
	private float default_x = 120;

	internal void RegistBtn(Action<CommonalityAction> mail_fun,Action help_fun){
		this.mail_fun = mail_fun;
		this.help_fun = help_fun;
		UITool.RegistClickFun (btn_help,ShowHelp);
        UITool.RegistClickFun(btn_more_game, MoreGame);
		UITool.RegistClickFun(btn_exit, Exit);
		UITool.RegistClickFun(btn_terms_of_service, TermsOfService);
		SetButtonsPos (default_x);
		SetExitBtnActive (false);
		btn_exit.SetActive(false);
        SetMoreBtnActive(false);

		ShowAdvice ();
		// The terms-of-service button's visibility follows
		// GlobalObject.g_switch.terms_of_service_switch at registration time.
		if(GlobalObject.g_switch.terms_of_service_switch){
			SetTermsOfServiceBtnActive(true);
		}else{
			SetTermsOfServiceBtnActive(false);
		}
	}

	internal void RegistTermsOfService(Action terms_fun){
		this.terms_fun = terms_fun;
	}

	internal void SetLogo(){
		SetLogoTex ();
		SetLogoVersion ();
		SetButtons ();
	}

	internal void SetLogoTex(){
	}

	private void ShowAdvice(){
		if (advice_) {
			advice_.text = GlobalUI.instance.GetText ("GameAdvice");
		}
	}

	private void ShowHelp(GameObject go){
		help_fun ();
		YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Login_Help);
	}

	/// <summary>
	/// Does nothing when GlobalUI.instance.com is null.
	/// </summary>
	private void MoreGame(GameObject go)
	{
		if (GlobalUI.instance.com != null) {
			TestTool.Log ("menu_tag","MoreGame()");
			GlobalUI.instance.com.MoreGame ();
		}
	}

	/// <summary>
	/// When com.Exit() returns false, GlobalUI.ExitGame quits instead. If com is null, nothing
	/// exits, but the analytics event is still recorded.
	/// </summary>
	private void Exit(GameObject go)
	{
		if (GlobalUI.instance.com != null) {
			TestTool.Log ("menu_tag","Exit()");
            if (!GlobalUI.instance.com.Exit())
            {
                GlobalUI.instance.ExitGame();
            }
		}
		YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Login_Back);
	}

	/// <summary>
	/// Each contact label is written only if assigned; mail_ receives GlobalUI.qq_group.
	/// </summary>
	private void SetLogoVersion()
	{
		GameConfig gameConfig = AccountManager.instance.game_config;
		version_.text = "版本号:3.5.0";
		if(phone_)
		{
			phone_.text = GlobalUI.phone_label;
		}
		if(qq_)
		{
			qq_.text = GlobalUI.qq_label;
		}
		if(mail_)
		{
			mail_.text = GlobalUI.qq_group;
		}
	}

	/// <summary>
	/// Skips layout when com is null. With the exit button shown, buttons sit at x 0; otherwise at
	/// default_x (120) with exit hidden. More-game visibility follows com.IsMoreGameEnable().
	/// </summary>
	private void SetButtons(){
		if (GlobalUI.instance.com != null) {
			if (isShowExitBtn) {
				SetButtonsPos(0);
				SetExitBtnActive(true);
			} else {
				SetButtonsPos(default_x);
				SetExitBtnActive(false);
			}

            if (GlobalUI.instance.com.IsMoreGameEnable())
            {
                SetMoreBtnActive(true);
            }
            else
            {
                SetMoreBtnActive(false);
            }
		}
	}

	/// <summary>
	/// localPosition is a Vector3 struct, so it is copied, its x changed, and the whole value
	/// written back; assigning transform.localPosition.x directly would not compile.
	/// </summary>
	private void SetButtonsPos(float x)
	{
		if (buttons) {
			Vector3 pos = buttons.transform.localPosition;
			pos.x = x;
			buttons.transform.localPosition = pos;
		}
	}

	private void SetExitBtnActive(bool ative)
	{
		if (btn_exit) {
			btn_exit.SetActive(ative);
		}
	}
	private void SetTermsOfServiceBtnActive(bool ative)
	{
		if (btn_terms_of_service) {
			btn_terms_of_service.SetActive(ative);
		}
	}
	
    private void SetMoreBtnActive(bool ative)
	{
        if (btn_more_game)
        {
            btn_more_game.gameObject.SetActive(ative);
		}
	}

	private void TermsOfService(GameObject go)
	{
		terms_fun ();
	}

}
