/*
 * Drives the race screen: buttons forward their clicks to callbacks that the owner registers, and
 * the screen shows or hides the race sub-panels. showRaceType picks the race kind, sets the title
 * sprite and writes the static game_mode. The same call also makes this view the static instace
 * and registers it with GlobalUI. Every Show* method pushes game_mode into its child view before
 * showing it, so children build their content for the current race. The ICommonalityCallback
 * events mostly pass straight to Menu.instance, and OnDestroy removes the GlobalUI registration.
 */
using UnityEngine;
using com.brabenor.commonality;
using com.brabenor.fish.ui;
using System;
using com.brabenor.commonality.inter;
using com.brabenor.commonality.protocol;
using com.brabenor.account;
using com.brabenor.socket;
using com.brabenor.ui;


[Serializable]
public class RaceUIView : UIView, ICommonalityCallback
{
		#region Unity Variable
		[SerializeField]
		private GameObject btn_back;
		[SerializeField]
		private GameObject btn_rule;
		[SerializeField]
		private GameObject btn_record;
		[SerializeField]
		
		private GameObject btn_info;
		[SerializeField]
		private UISprite race_title;
		[SerializeField]
		private GameObject btn_charge_money;
		[SerializeField]
		private GameObject btn_charge_rmb;
		[SerializeField]
		private GameObject btn_exchange;

		
		/// <summary>
		/// Set by showRaceType to the view that most recently chose a race type, so the last caller
		/// wins when several instances exist.
		/// </summary>
		public static RaceUIView instace;

		[SerializeField]
		public UIRollScreen roll_screen;

		[SerializeField]
		private RewardUIView view_reward;

		public RewardUIView View_reward {
			get {
				return view_reward;
			}
			set {
				view_reward = value;
			}
		}

		[SerializeField]
		private TopPlayerUIView view_topplay;
		
		public TopPlayerUIView View_topplay {
			get {
				return view_topplay;
			}
			set {
				view_topplay = value;
			}
		}

		[SerializeField]
		private RankingUIView view_ranking;
		
		public RankingUIView View_ranking {
			get {
				return view_ranking;
			}
			set {
				view_ranking = value;
			}
		}

		[SerializeField]
		private RuleAndButtonUIView view_rule_button;
		
		public RuleAndButtonUIView View_rule_button {
			get {
				return view_rule_button;
			}
			set {
				view_rule_button = value;
			}
		}

		[SerializeField]
		private RewardAndButtonUIView view_reward_button;

		public RewardAndButtonUIView View_reward_button {
			get {
				return view_reward_button;
			}
			set {
				view_reward_button = value;
			}
		}
		
		[SerializeField]
		private ResultAndButtonUIView view_result_button;

		public ResultAndButtonUIView View_result_button {
			get {
				return view_result_button;
			}
			set {
				view_result_button = value;
			}
		}

		[SerializeField]
		private UnratedAndButtomUIView view_unrated_button;

		public UnratedAndButtomUIView View_unrated_button {
			get {
				return view_unrated_button;
			}
			set {
				view_unrated_button = value;
			}
		}

		
		[SerializeField]
		private DuringMatchAndButtonUIView view_during_matchandbutton;
		
		public DuringMatchAndButtonUIView View_during_matchandbutton {
			get {
				return view_during_matchandbutton;
			}
			set {
				view_during_matchandbutton = value;
			}
		}

		[SerializeField]
		private AccountInfoView view_race_info;
		#endregion

		#region Variable

		/// <summary>
		/// Static, so it is shared by every instance and outlives them. showRaceType writes it, and
		/// the Show* methods and RankingListDialogController.PlayAnim read it. Until a daily,
		/// weekly or VIP type is chosen it stays at the daily match mode.
		/// </summary>
		public static GameInfo.Mode game_mode = GameInfo.Mode.ROOM_TYPE_DAILYMATCH;
		#endregion
		
		#region Variable Function Variable
		/// <summary>
		/// Holds the last selection passed to showRaceType.
		/// </summary>
		private UISelectGameButtonView.SelectType type;
		/// <summary>
		/// Commonality CallbackFun
		/// </summary>
		private Action<CommonalityAction> mail_fun;
		/// <summary>
		/// BtnType CallbackFun
		/// </summary>
		private Action<LobbyUIView.ButtonActionType> btn_type_fun;
		#endregion

		#region Race
		/// <summary>
		/// Actions passed to the race callback. This class itself only sends Back, and
		/// RankingUIView sends Scroll_up and Scroll_down through the same callback.
		/// </summary>
		public enum ButtonActionType
		{
			Back,
			Practice,
			Goto_Daily_Race,
			Goto_Week_Race,
			Goto_Vip_Race,
			Goto_More_Race,
			Scroll_up,
			Scroll_down
		}
		
		/// <summary>
		/// Race CallbackFun
		/// </summary>
		private Action<ButtonActionType> btn_race_fun;
		
		#endregion

		/// <summary>
		/// Regist Commonality CallbackFun
		/// </summary>
		/// <param name="fun">Fun.</param>
		internal void RegistShowCommonality (Action<CommonalityAction> fun)
		{
			// Money and RMB clicks call btn_type_fun, not mail_fun, so those two buttons also need
			// RegistButtonClickFun to have run before they are clicked.
			mail_fun = fun;
			UITool.RegistClickFun (btn_charge_money, ShowStroeMoney);
			UITool.RegistClickFun (btn_charge_rmb, ShowStroeRmb);
			UITool.RegistClickFun (btn_rule, ShowRule);
			UITool.RegistClickFun (btn_info, ShowModifyInfo);
		}




		/// <summary>
		/// Regist ButtonType CallbackFun
		/// </summary>
		/// <param name="fun">Fun.</param>
		internal void RegistButtonClickFun (Action<LobbyUIView.ButtonActionType> fun)
		{
			btn_type_fun = fun;
			// Exchange goes through the lobby button callback, like the money and RMB buttons
			// wired in RegistShowCommonality.
			UITool.RegistClickFun (btn_exchange, ShowExchange);
		}

		internal void RegistRaceButtonClickFun (Action<ButtonActionType> fun)
		{
			btn_race_fun = fun;
			// Back uses btn_race_fun, but ShowRecord uses mail_fun, so a record click needs
			// RegistShowCommonality to have run as well.
			UITool.RegistClickFun (btn_back, Back);
			UITool.RegistClickFun (btn_record, ShowRecord);
		}

		#region Mail

		private void ShowStroeMoney (GameObject go)
		{
			btn_type_fun (LobbyUIView.ButtonActionType.Money);
		}

		private void ShowStroeRmb (GameObject go)
		{
			btn_type_fun (LobbyUIView.ButtonActionType.RMB);
		}

		private void ShowExchange (GameObject go)
		{
			btn_type_fun (LobbyUIView.ButtonActionType.Exchange);
		}

		private void ShowModifyInfo (GameObject go)
		{
			mail_fun (CommonalityAction.ModifyInfo);

			// The analytics event is recorded after the modify-info action has been forwarded.
			YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Info);

			// Stores the clicked button on the info view. The ranking dialog uses its field of the
			// same name to restore UICamera.hoveredObject when it closes.
			ModifyInfoUIView.lastFocusGameObject = go;
		}

		#endregion


		#region Race


		private void Back (GameObject go)
		{
			btn_race_fun (ButtonActionType.Back);
		}

		private void ShowRule (GameObject go)
		{
			mail_fun (CommonalityAction.RuleWin);
		}

	/// <summary>
	/// Goto the record window
	/// </summary>
	/// <param name="go">Go.</param>
	private void ShowRecord (GameObject go)
	{
		mail_fun (CommonalityAction.RecordWin);
	}
	#endregion
	#region
	
	internal void ExchangeBtnActive (bool active)
	{
		// Unity's object truth test makes this false for an unassigned or destroyed GameObject, in
		// which case the call does nothing.
		if (btn_exchange) {
			btn_exchange.SetActive (active);
		}
	}
	
	
	
	internal void ChangeMoneyBtnActive (bool active)
	{
		if (btn_charge_money) {
			btn_charge_money.SetActive (active);
		}
	}
	
	internal void ChangeRMBBtnActive (bool active)
	{
		if (btn_charge_rmb) {
			btn_charge_rmb.SetActive (active);
		}
	}

	#endregion

	public void SetAccountInfo (AccountInfoView info)
	{
		view_race_info = info;
	}
	
	public AccountInfoView GetAccountInfo ()
	{
		return view_race_info;
	}

	/// <summary>
	/// Call this before any Show* method, because those methods read the game_mode that this call
	/// sets.
	/// </summary>
	public void showRaceType (UISelectGameButtonView.SelectType type)
	{
		this.type = type;
		
		instace = this;

		// Makes this view the target for GlobalUI broadcasts and commonality events until
		// OnDestroy clears the registration.
		GlobalUI.instance.RegistCallback (this);

		// Any other select type falls through without a match, leaving the title sprite and
		// game_mode at their previous values. For example, a week race followed by an unmatched
		// type stays weekly.
		switch (type) {
		case UISelectGameButtonView.SelectType.Race_Daily:
			race_title.spriteName = "tit_daily";
			game_mode = GameInfo.Mode.ROOM_TYPE_DAILYMATCH;
			break;

		case UISelectGameButtonView.SelectType.Race_Week:
			race_title.spriteName = "tit_week";
			game_mode = GameInfo.Mode.ROOM_TYPE_WEEKMATCH;
			break;
		case UISelectGameButtonView.SelectType.Race_Vip:
			race_title.spriteName = "tit_vip";
			game_mode = GameInfo.Mode.ROOM_TYPE_VIPMATCH;
			break;

		}
	}
	public GameInfo.Mode GetGameMode(){
		return game_mode;
	}

	#region class Control

	/// <summary>
	/// Every Show* method follows the same order: set the mode, then Show. The order matters
	/// because a child may read its mode while showing; RankingUIView.Show, for one, builds its
	/// list from the match info for that mode. After showRaceType(Race_Week), ShowRankingView(true)
	/// lists the weekly top players.
	/// </summary>
	public void ShowRewardUIView (bool active)
	{
		if (active) {
			view_reward.SetGameMode(game_mode);
			view_reward.Show ();
		} else {
			view_reward.Hide ();
		}
	}

	public void ShowTopPlayerUIView (bool active)
	{
		if (active) {
			view_topplay.SetGameMode(game_mode);
			view_topplay.Show ();
		} else {
			view_topplay.Hide ();
		}
	}

	public void ShowRankingView(bool active){
		if(active){
			view_ranking.SetGameMode(game_mode);
			view_ranking.Show ();
		}else{
			view_ranking.Hide();
		}
	}

	public void ShowRuleAndButtonUIView (bool active)
	{
		if (active) {
			view_rule_button.SetGameMode(game_mode);
			view_rule_button.Show ();
		} else {
			view_rule_button.Hide ();
		}
	}

	public  void ShowRewardAndButtonUIView(bool active){
		if(active){
			view_reward_button.setGameMode(game_mode);
			view_reward_button.Show();
		}else{
			view_reward_button.Hide();
		}
	}

	public void ShowResultAndButtonUIView (bool active)
	{
		if (active) {
			view_result_button.SetGameMode(game_mode);
			view_result_button.Show ();
		} else {
			view_result_button.Hide ();
		}
	}

	public void ShowUnratedAndButtomUIView (bool active)
	{


		if (active) {
			view_unrated_button.SetGameMode(game_mode);
			view_unrated_button.Show ();
		} else {
			view_unrated_button.Hide ();
		}
		
		
		
	}
	public void ShowDuringMatchAndButtonUIView (bool active)
	{
		if (active) {
			view_during_matchandbutton.setGameMode(game_mode);
			view_during_matchandbutton.Show ();
		} else {
			view_during_matchandbutton.Hide ();
		}
		
		
		
	}

	
	


	/// <summary>
	/// Closes all view.
	/// </summary>
	public void CloseAllView(){
		
		// Hides all eight child panels whether or not they are open. None of them is null-checked,
		// so each serialized child has to be assigned.
		view_reward.Hide();
		view_topplay.Hide();
		view_rule_button.Hide();
		view_reward_button.Hide();
		view_result_button.Hide();
		view_unrated_button.Hide();
		view_ranking.Hide();
  		view_during_matchandbutton.Hide();
	}


	#endregion


	#region GLOBAL_UI_Callback

	/// <summary>
	/// When roll_screen is unassigned, the message is dropped completely: it is neither scrolled
	/// nor handed to GlobalUI as a trumpet message.
	/// </summary>
	public void OnBroadcast (string broadcast, string param)
	{
		if (roll_screen) {
			roll_screen.InsertText (broadcast);
			GlobalUI.instance.SetTrumpetMessage (broadcast, param);
		}
	}

	private void OnDestroy ()
	{
		// Clears the GlobalUI registration so no further callbacks reach this destroyed view.
		GlobalUI.instance.RegistCallback (null);
	}

	#endregion



	#region ICommonalityCallback implementation

	/// <summary>
	/// Each interface member below hands its arguments unchanged to Menu.instance, except
	/// OnUnreadMessage, which updates the mail flag itself.
	/// </summary>
	public void OnSyncMoney (GameMoney user_money, SyncType type)
	{
		Menu.instance.OnSyncMoney(user_money, type);
	}
	
	public void OnReguarGiftClock (float clock, bool end)
	{
		Menu.instance.OnReguarGiftClock(clock, end);
	}
	
	public void OnReguarGiftValue (bool b, int p)
	{
		Menu.instance.OnReguarGiftValue(b, p);
	}
	
	public void OnPirateBroadCast (PriateEvent priate_event)
	{
		Menu.instance.OnPirateBroadCast(priate_event);
	}
	
	public void OnSyncAccount (GameAccount account)
	{
		Menu.instance.OnSyncAccount(account);
	}
	
	public void OnReliefQuery (	bool result,bool claimed,int watermark)
	{
		Menu.instance.OnReliefQuery (result,claimed ,watermark );
	}
	
	public void OnRelief (bool p)
	{
		Menu.instance.OnRelief(p);
	}
	
	public void OnFirstGift (FirstPayState first_gift)
	{
		Menu.instance.OnFirstGift(first_gift);
	}
	
	public void OnOptionChange ()
	{
		Menu.instance.OnOptionChange();
	}
	
	public void OnLogout ()
	{
		Menu.instance.OnLogout();
	}
	
	public void OnLoginFail ()
	{
		Menu.instance.OnLoginFail();
	}
	
	public void OnHankShake (GameAccount account_hand)
	{
		Menu.instance.OnHankShake(account_hand);
	}
	
	public void OnConnect (SocketEvent evt)
	{
		Menu.instance.OnConnect(evt);
	}
	
	public void OnAnotherLogin ()
	{
		Menu.instance.OnAnotherLogin();
	}
	
	public void OnHankShakeFail ()
	{
		Menu.instance.OnHankShakeFail();
	}
	
	public void OnPause ()
	{
		Menu.instance.OnPause();
	}
	
	public void OnResume ()
	{
		Menu.instance.OnResume();
	}
	
	public void OnUnreadMessage (int unread_msg)
	{
		// Any positive count turns the mail flag on, and zero or a negative count turns it off.
		// For example, 3 gives true and 0 gives false. The resulting flag is then pushed to the
		// menu's mail marker.
		if(unread_msg >0){
			GlobalUI.flag_switch.switch_mail = true;
		}else {
			GlobalUI.flag_switch.switch_mail = false;
		}
		MenuUIManager.instance.flags.FlagMailActive(GlobalUI.flag_switch.switch_mail);
	}
	
	public void OnNewGamer (bool p)
	{
		Menu.instance.OnNewGamer(p);
	}
	
	
	public void OnSyncSpeaker (int speaker)
	{
		Menu.instance.OnSyncSpeaker(speaker);
	}


	public void OnGameInfo (PayloadGameInfo gameinfo)
	{
		Menu.instance.OnGameInfo(gameinfo);
	}
	
	public void OnTaskFinishCheck (bool p)
	{
		Menu.instance.OnTaskFinishCheck(p);
	}
	
	public void OnSyncTurret (string turret)
	{
		Menu.instance.OnSyncTurret(turret);
	}
	
	public void OnSyncExtConfig (PayloadGameInfo.ExtConfig ext_config)
	{
		Menu.instance.OnSyncExtConfig (ext_config);
	}
	
	public void OnUIViewState (bool b, CommonalityAction ation, GameMoney user_money)
	{
		Menu.instance.OnUIViewState(b,ation,user_money);
	}

	public void SetGuideActive(ArrowGuideType type, bool active)
	{
		Menu.instance.SetGuideActive(type, active);
	}
	
	public void OnTutorialCallBack (TutorialType type, int id)
	{
		Menu.instance.OnTutorialCallBack(type, id);
	}
	
	public void OnSyncPower (bool guizu)
	{
		Menu.instance.OnSyncPower(guizu);
	}
	


	public void OnTreasureGame(string id){
		Menu.instance.OnTreasureGame(id);
	}
	

	
	
	public void OnPearlTableGame(int time){
		Menu.instance.OnPearlTableGame(time);
	}
	
	public void OnSyncTurretRank(SyncTurretRankEvent event_, int pao_mul)
	{
		Menu.instance.OnSyncTurretRank (event_, pao_mul);
	}
	#endregion
}
