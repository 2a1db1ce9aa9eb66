/*
 * Holds the lobby's serialized widgets and turns their clicks into calls on two stored delegates:
 * mail_fun for CommonalityAction panels and btn_type_fun for ButtonActionType buttons.
 * RegistShowCommonality and RegistButtonClickFun each set one delegate and register their own
 * buttons. Several buttons in the first registration route through btn_type_fun, so both must run
 * before clicks. The remaining methods toggle visibility. First-pay and trumpet buttons swap,
 * contact-us follows the VIP type, and the phone/TV buttons follow a shield flag string. Two
 * static fields, minstace and isFromButtonClickOpenAtten, carry click context to code outside this
 * view.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.tool;
using com.brabenor.commonality;
using com.brabenor.account;
using com.brabenor.commonality.inter;
using com.brabenor.fish.ui;
using com.brabenor.game.fish;

[System.Serializable]
public class LobbyUIView : UIView{
	[SerializeField]
	private float scroll_move = 1.0f;
	[SerializeField]
	private GameObject coupon;

	[SerializeField]
	private GameObject rmb;

	[SerializeField]
	private GameObject btn_firstpay;
	[SerializeField]
	private TweenScale tween_firstpay;

	[SerializeField]
	private GameObject btn_charge_money;
	[SerializeField]
	private GameObject btn_charge_rmb;
	[SerializeField]
	private GameObject btn_exchange;
	[SerializeField]
	private GameObject btn_ranking_list;

	[SerializeField]
	private GameObject btn_mail;
	[SerializeField]
	private GameObject btn_back_login;
	[SerializeField]
	private GameObject btn_help;
	[SerializeField]
	private GameObject btn_task;
	[SerializeField]
	private GameObject btn_vip;
	[SerializeField]
	private GameObject btn_attendance;
	[SerializeField]
    private GameObject btn_turret;
	[SerializeField]
	private GameObject btn_playon_phone;
	[SerializeField]
	private GameObject btn_getTV_Account;
	[SerializeField]
	private GameObject btn_contact_us;
	[SerializeField]
	private GameObject btn_knapsack;
    [SerializeField]
    private GameObject btn_guizu;
	[SerializeField]
	private GameObject first_effect;
	[SerializeField]
	private GameObject btn_info;
	//引导界面的图片
	[SerializeField]
	private GameObject Toturial_hint;
	[SerializeField]
	private Color color_disable; 
	[SerializeField]
	private GameObject gosprite;
    [SerializeField]
    private GameObject btn_trumpet;
	[SerializeField]
	private GameObject btn_exercise;
	[SerializeField]
	private UITable table;
	/// <summary>
	/// Cached by SetVipData so HideContactUS can reapply contact-us visibility later without the
	/// caller passing the type again.
	/// </summary>
	private VIPType vip_type;
	/// <summary>
	/// Set in RegistShowCommonality; every panel-opening click handler calls it directly.
	/// </summary>
	private System.Action<CommonalityAction> mail_fun;
	/// <summary>
	/// Set in RegistButtonClickFun; handlers that send a ButtonActionType call it directly.
	/// </summary>
	private System.Action<ButtonActionType> btn_type_fun;

	/// <summary>
	/// Assigned in ShowHelp, so it holds the last view whose help button was clicked.
	/// </summary>
	public static LobbyUIView minstace=null;

	/// <summary>
	/// The controller's ButtonAction switch consumes these values.
	/// </summary>
	public enum ButtonActionType{
		BackLogin,Help,QucklyGame,Exercise,Trumpet,Money,RMB,Stimulus,RankingList,Exchange,Knapsack
	}


	/// <summary>
	/// Charge money, charge rmb, trumpet and knapsack are registered here but call btn_type_fun,
	/// not mail_fun. The method ends by hiding the first-pay button and applying the phone/TV
	/// shield state.
	/// </summary>
	internal void RegistShowCommonality(System.Action<CommonalityAction> fun){
		mail_fun = fun;
		UITool.RegistClickFun (btn_charge_money,ShowStroeMoney);
		UITool.RegistClickFun (btn_charge_rmb,ShowStroeRmb);
		UITool.RegistClickFun (btn_mail,ShowMailBox);
		UITool.RegistClickFun(btn_info, ShowModifyInfo);
		// The tutorial hint image opens the same modify-info panel as btn_info.
		UITool.RegistClickFun (Toturial_hint, ShowModifyInfo);
		UITool.RegistClickFun (btn_firstpay, StartFirstpay);
        UITool.RegistClickFun (btn_trumpet,ShowTrumpet);
        UITool.RegistClickFun(btn_task, ShowTask);
		UITool.RegistClickFun(btn_vip, ShowVip);
		UITool.RegistClickFun(btn_attendance, ShowAttendance);
        UITool.RegistClickFun(btn_turret, ShowTurret);
		UITool.RegistClickFun(btn_playon_phone, ShowPlayOnPhone);
		UITool.RegistClickFun(btn_getTV_Account, GetTV_AccountAccount);
		UITool.RegistClickFun(btn_contact_us, Contact_Us);
		UITool.RegistClickFun(btn_knapsack, ShowKnapsack);
        UITool.RegistClickFun(btn_guizu, ShowGuizu);
		HideFirstPay ();
		HideFirstPayEffect ();
		HideDownButton ();
	}

    private void ShowTurret(GameObject go)//炮台
    {
        mail_fun(CommonalityAction.Turret);
		YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Turret);
    }

	private void ShowPlayOnPhone(GameObject go){
		mail_fun(CommonalityAction.PlayOnPhone);
	} 

	private void GetTV_AccountAccount(GameObject go){
		mail_fun(CommonalityAction.GetTVAccount);
		// The TV-account click is also reported to the Android activity through btnClickDCCount.
		btnClickDCCount("GetTVAccount_INTV");
	}
	private void Contact_Us(GameObject go){
		mail_fun(CommonalityAction.ContactUs);
	}

	private void ShowKnapsack(GameObject go){
		btn_type_fun(ButtonActionType.Knapsack);
	}

	internal void ShowTask(GameObject go){
		mail_fun(CommonalityAction.Task);
		YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Task);
	}

	internal void ShowVip(GameObject go){
		mail_fun(CommonalityAction.VIP);
		YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Vip);
	}

	/// <summary>
	/// Set true before the attendance action is sent, letting other code see the panel was opened
	/// from this button. Nothing in this file sets it back to false.
	/// </summary>
	public static bool isFromButtonClickOpenAtten=false;
	internal void ShowAttendance(GameObject go){
		isFromButtonClickOpenAtten = true;
		mail_fun(CommonalityAction.Attendance);
		YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Attendance);
	}

    internal void ShowGuizu(GameObject go)
    {
        mail_fun(CommonalityAction.Guizu);
		YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Guizu);
    }

	internal void HideFirstPay(){
		FirstPayActive (false);
	}

	/// <summary>
	/// Contact-us is shown only when the type is not VIPType.None. HideDownButton then reapplies
	/// the phone/TV shield state.
	/// </summary>
	internal void SetVipData(VIPType type){
		vip_type = type;

		if(type == VIPType.None){
			btn_contact_us.SetActive(false);
		}else{
			btn_contact_us.SetActive(true);
		}
		HideDownButton ();
	}

	/// <summary>
	/// Uses the vip_type cached by SetVipData, so the result reflects the last type passed there.
	/// </summary>
	internal void HideContactUS(){
		if(vip_type == VIPType.None){
			btn_contact_us.SetActive(false);
		}else{
			btn_contact_us.SetActive(true);
		}
	}

	internal void ShowFirstPay(){
		FirstPayActive (true);
	}

	/// <summary>
	/// The first-pay and trumpet buttons are kept opposite: true shows first-pay and hides trumpet.
	/// A missing reference is skipped, not dereferenced.
	/// </summary>
	private void FirstPayActive(bool active){
		if (btn_firstpay) {
			btn_firstpay.SetActive (active);
		}
		if (btn_trumpet) {
			btn_trumpet.SetActive (!active);
		}
	}

	/// <summary>
	/// Calls the Java method btnClickDCCount on the current Android activity through
	/// UnityPlayer.currentActivity, passing the button's tag string.
	/// </summary>
	private void btnClickDCCount(string btn_string){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("btnClickDCCount",btn_string);
	}
		
	/// <summary>
	/// true hides the play-on-phone button, the TV-account button and gosprite; false shows all
	/// three.
	/// </summary>
	internal void SetShieldPlayForPhone(bool isShield){
		Debug.Log("Lobby:SetShieldPlayForPhone"+isShield);
		if(isShield){
			btn_playon_phone.SetActive(!isShield);
			btn_getTV_Account.SetActive(!isShield);
			gosprite.SetActive(!isShield);
		}else{
			btn_playon_phone.SetActive(!isShield);
			btn_getTV_Account.SetActive(!isShield);
			gosprite.SetActive(!isShield);
		}
	}

	/// <summary>
	/// Only the exact string "1" means not shielded and shows the three widgets. Any other value
	/// hides them, including null, since "1".Equals(null) is false.
	/// </summary>
	internal void HideDownButton(){
		string str = IsShieldPlayForPhone.getIsShiled();
		bool isShield;
		if("1".Equals(str)){
			isShield = false;
		}else{
			isShield = true;
		}
		Debug.Log("Lobby:SetShieldPlayForPhone"+isShield);
		if(isShield){
			btn_playon_phone.SetActive(!isShield);
			btn_getTV_Account.SetActive(!isShield);
			gosprite.SetActive(!isShield);
		}else{
			btn_playon_phone.SetActive(!isShield);
			btn_getTV_Account.SetActive(!isShield);
			gosprite.SetActive(!isShield);
		}

	}
	internal void ExchangeBtnActive(bool active){
		if (btn_exchange) {
			btn_exchange.SetActive (active);
		}
	}



	/// <summary>
	/// Restarts tween_firstpay from its beginning and plays it forward, and activates first_effect;
	/// each step runs only if its reference is set.
	/// </summary>
	internal void HideFirstPayEffect(){
		if (tween_firstpay) {
			tween_firstpay.enabled = true;
			tween_firstpay.ResetToBeginning ();
			tween_firstpay.PlayForward();
		}

		if (first_effect) {
			first_effect.SetActive (true);
		}
	}

	/// <summary>
	/// Disables the tween_firstpay component, which stops its updates, and activates first_effect.
	/// </summary>
	internal void ShowFirstPayEffect(){
		if (tween_firstpay) {
			tween_firstpay.enabled = false;
		}

		if (first_effect) {
			first_effect.SetActive (true);
		}
	}


	/// <summary>
	/// Stores the type callback and registers the back, help, exercise, exchange and ranking
	/// buttons to send their ButtonActionType.
	/// </summary>
	internal void RegistButtonClickFun(System.Action<ButtonActionType> fun){
		btn_type_fun = fun;
		UITool.RegistClickFun (btn_back_login,BackLogin);
		UITool.RegistClickFun (btn_help,ShowHelp);
		UITool.RegistClickFun (btn_exercise,ShowExercise);
		UITool.RegistClickFun (btn_exchange,ShowExchange);
		UITool.RegistClickFun (btn_ranking_list,ShowRankingList);
	}


	/// <summary>
	/// btn_mail is already a GameObject, so .gameObject returns the same object.
	/// </summary>
	internal void MailActive(bool active){
		if (btn_mail) {
			btn_mail.gameObject.SetActive (active);
		}

		ResetDownButtonTable ();
	}


	internal void RankingListActive(bool active){
		if (btn_ranking_list) {
			btn_ranking_list.gameObject.SetActive (active);
		}
		ResetDownButtonTable ();
	}

	internal void ResetDownButtonTable(){
		if (table) {
		}
	}

	private void QucklyGame(GameObject go){
		btn_type_fun (ButtonActionType.QucklyGame);
	}


	/// <summary>
	/// Stores this view in minstace and the clicked object in HelpUIViewM.lastFocusGameObject
	/// before dispatching, so both are set when the help request runs.
	/// </summary>
	private void ShowHelp(GameObject go){
		minstace = this;
		HelpUIViewM.lastFocusGameObject = go;
		btn_type_fun (ButtonActionType.Help);

	}

	private void ShowExercise(GameObject go){
		btn_type_fun (ButtonActionType.Exercise);
	}

	private void ShowRankingList(GameObject go){
		btn_type_fun (ButtonActionType.RankingList);
	}


	private void OnGame4(GameObject go){
		btn_type_fun (ButtonActionType.Stimulus);
	}

	private void BackLogin(GameObject go){
		btn_type_fun (ButtonActionType.BackLogin);
	}

	private void ShowStroeMoney(GameObject go){
		btn_type_fun (ButtonActionType.Money);
	}

	private void ShowStroeRmb(GameObject go){
		btn_type_fun (ButtonActionType.RMB);
	}

	private void ShowMailBox(GameObject go){
		mail_fun (CommonalityAction.Mailbox);
	}

	private void ShowExchange(GameObject go){
		btn_type_fun (ButtonActionType.Exchange);
	}

	private void ShowModifyInfo(GameObject go)
	{
		// ModifyInfoUIView.lastFocusGameObject is assigned after the dispatch, unlike ShowHelp,
		// which assigns before it.
		mail_fun(CommonalityAction.ModifyInfo);
		YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Info);
		ModifyInfoUIView.lastFocusGameObject=go;
	}

	private void StartFirstpay(GameObject go)
	{
			mail_fun(CommonalityAction.FirstPay);
			YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Firstpay);
	}

	private void ShowTrumpet(GameObject go){
		btn_type_fun (ButtonActionType.Trumpet);
	}

	/// <summary>
	/// The back key behaves exactly like clicking btn_back_login and passes that button as the
	/// source.
	/// </summary>
	public void onBackKeyDown(){
		BackLogin (btn_back_login);
	}

	public GameObject getBtnHelp(){
		return btn_help;
	}
}
