/*
 * Connects the lobby view's two click channels to the menu manager. The constructor gives the view
 * OpenCommonalityUI for panel actions and ButtonAction for lobby button types. Each button case
 * forwards to the manager or GlobalUI and records an analytics event, then a shared click sound
 * plays. SetFirstPlayState turns a first-pay state into button, effect and arrow-guide visibility
 * on the view and the manager's guide.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.commonality;
using com.brabenor.account;
using com.brabenor.tool;
using com.brabenor.commonality.inter;

public class LobbyUIController : UIController<LobbyUIView,MenuUIManager>{

	/// <summary>
	/// Registration order matters: RegistShowCommonality also resets the view's first-pay and
	/// phone/TV widgets, and both delegates must be in place before the view's buttons are clicked.
	/// </summary>
	public LobbyUIController(LobbyUIView view,MenuUIManager ui_menu):base(view,ui_menu){
		view.RegistShowCommonality (OpenCommonalityUI);
		view.RegistButtonClickFun (ButtonAction);
	}

	/// <summary>
	/// Receives panel actions from the view, passes them unchanged to the manager, then plays the
	/// same click sound that ButtonAction uses.
	/// </summary>
	private void OpenCommonalityUI(CommonalityAction ation){
		TestTool.Log ("menu_tag","--------OpenCommonalityUI-----ation= "+ation);
		GetManager().OpenCommonalityUI (ation);
		GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,39);
	}

	/// <summary>
	/// Dispatches a lobby button type to its manager or GlobalUI call plus an analytics event; the
	/// sound after the switch plays for every value, including any without a case.
	/// </summary>
	public void ButtonAction(LobbyUIView.ButtonActionType type){
		switch (type) {
		case LobbyUIView.ButtonActionType.BackLogin:
			TutorialUIManager.HideAll();
			GetManager().OnHandBackLogin();
			YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Back);
			break;
		case LobbyUIView.ButtonActionType.Exercise:
			// Each web-view case (Exercise, Exchange, RankingList) clears its matching manager
			// flag before opening the page.
			GetManager ().flags.FlagExerciseActive(false);
			GlobalUI.instance.ShowWebView (WebViewType.Exercise);
			YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Exercise);
			break;
		case LobbyUIView.ButtonActionType.Exchange:
			GetManager ().flags.FlagExchangeActive(false);
			// Exchange alone opens its web view with a tip text shown alongside.
			GlobalUI.instance.ShowWebViewWithTips (WebViewType.Exchange,"兑换界面需要鼠标操作！");
			YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Exchange);
			break;
		case LobbyUIView.ButtonActionType.RankingList:
			GetManager().flags.FlagRankingListActive(false);
			GlobalUI.instance.ShowWebView (WebViewType.RankingList);
			YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Ranking);
			break;
		case LobbyUIView.ButtonActionType.Help:
			GetManager().ShowHelp ();
			YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Help);
			break;
		case LobbyUIView.ButtonActionType.QucklyGame:
			GetManager().QucklyGame();
			// QucklyGame records through GameAnalytics with null data, not through
			// YouMengStatistical.
			GameAnalytics.Event("Quckly",null);
			break;
		case LobbyUIView.ButtonActionType.Trumpet:
			GetManager().ShowTrumpet ();
			YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Trumpet);
			break;
		case LobbyUIView.ButtonActionType.Money:
			// Money and RMB both reset GlobalUI.isPlayingGame to false before opening the store,
			// and differ only in StoreTag and analytics event.
			GlobalUI.instance.isPlayingGame = false;
			GetManager().ShowStore(StoreTag.Money);
			YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Money);
			break;
		case LobbyUIView.ButtonActionType.RMB:
			GlobalUI.instance.isPlayingGame = false;
			GetManager().ShowStore(StoreTag.Rmb);
			YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Rmb);
			break;
		case LobbyUIView.ButtonActionType.Stimulus:
			GetManager().ShowLookingForStimulus ();
			YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Stimulus);
			break;
		case LobbyUIView.ButtonActionType.Knapsack:
			GetManager().ShowKnapsack(-1);
			YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Lobby_Knapsack);
			break;
		}
		GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal,39);
	}

	/// <summary>
	/// None and Payed both show the first-pay button and its arrow guide and differ only in which
	/// effect method runs; Complete hides both.
	/// </summary>
	public void SetFirstPlayState(FirstPayState state){
		switch (state) {
		case FirstPayState.None:
			GetView().ShowFirstPay();
			GetView().HideFirstPayEffect();
			GetManager().view_guide.ShowGuide(com.brabenor.fish.ui.ArrowGuideType.ChaoJiLiBao);
			break;
		case FirstPayState.Payed:
			GetView().ShowFirstPay();
			GetView().ShowFirstPayEffect();
			GetManager().view_guide.ShowGuide(com.brabenor.fish.ui.ArrowGuideType.ChaoJiLiBao);
			break;
		case FirstPayState.Complete:
			GetView().HideFirstPay();
			GetView().HideFirstPayEffect();
			GetManager().view_guide.HideGuide(com.brabenor.fish.ui.ArrowGuideType.ChaoJiLiBao);
			// Saving the ChaoJiLiBao flag through GlobalUI records that this guide is finished,
			// alongside hiding it on screen.
			GlobalUI.instance.SaveArrowGuidHasFlag(com.brabenor.fish.ui.ArrowGuideType.ChaoJiLiBao);
			break;
		}
	}
}
