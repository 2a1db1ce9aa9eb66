/*
 * Drives the race screen. The constructor routes every race sub-panel's buttons to one handler,
 * RaceButtonAction, and sends general buttons to the lobby controller. ShowRace sets the race
 * type, shows the screen, then picks a pair of sub-panels for the player's state. Each of the five
 * Show methods first closes all panels so that none from the previous state stay visible.
 */
using com.brabenor.commonality;
using com.brabenor.fish.ui;
using com.brabenor.ui;
using UnityEngine;

public class RaceUIController : UIController<RaceUIView, MenuUIManager> {

	/// <summary>
	/// Each value selects one pair of panels in ShowRace.
	/// </summary>
	public enum PlayerState
	{
		RaceBefore,
		Race_During,
		Race_DuringJoin,
		Race_After,
		Race_AfterJoin
	}
	
	public RaceUIController(RaceUIView view, MenuUIManager ui_menu) : base(view, ui_menu)
	{
		view.RegistShowCommonality(OpenCommonalityUI);
		// General buttons go to the lobby controller's handler, while race-specific buttons from
		// the view and each sub-view go to RaceButtonAction below.
		view.RegistButtonClickFun (MenuUIManager.instance.controller_lobby.ButtonAction);
		view.RegistRaceButtonClickFun (RaceButtonAction);
	    view.View_ranking.RegistRaceButtonClickFun(RaceButtonAction);
		view.View_rule_button.RegistRaceButtonClickFun (RaceButtonAction);
		view.View_reward_button.RegistRaceButtonClickFun (RaceButtonAction);
		view.View_result_button.RegistRaceButtonClickFun (RaceButtonAction);
		view.View_result_button.ResultAndButtonCommonality (OpenCommonalityUI);
		view.View_unrated_button.RegistRaceButtonClickFun (RaceButtonAction);
		view.View_during_matchandbutton.RegistRaceButtonClickFun (RaceButtonAction);
	}

	private void OpenCommonalityUI(CommonalityAction ation){	
		GetManager().OpenCommonalityUI (ation);
		// Opening a common UI also plays a fixed sound from the V2_Normal group.
		GlobalObject.instance.PlaySound (SoundGroupType.V2_Normal, 39);
	}
   
    private void RaceButtonAction(RaceUIView.ButtonActionType type)
    {
        switch (type)
        {
            case RaceUIView.ButtonActionType.Back:
               MenuUIManager.instance.BackToRaceButtons();
               break;
            case RaceUIView.ButtonActionType.Practice:
            {
                Debug.LogWarning("PracticePracticePractice");
               MenuUIManager.instance.OpenWhatCanPlayMode();
                break;
            }
            case RaceUIView.ButtonActionType.Goto_Daily_Race:
            {
                Debug.LogWarning("Goto_Daily_RaceGoto_Daily_RaceGoto_Daily_Race");
                // The round id is set for the same room type before the game is selected, so the
                // selection sees the matching round.
                RoundIdManager.SetRoundID(GameInfo.Mode.ROOM_TYPE_DAILYMATCH);
                MenuUIManager.instance.OnGameSelect(GameInfo.Mode.ROOM_TYPE_DAILYMATCH, false);
                break;
            }
            case RaceUIView.ButtonActionType.Goto_Week_Race:
            {
                Debug.LogWarning("Goto_Week_RaceGoto_Week_RaceGoto_Week_Race");
                RoundIdManager.SetRoundID(GameInfo.Mode.ROOM_TYPE_WEEKMATCH);
                MenuUIManager.instance.OnGameSelect(GameInfo.Mode.ROOM_TYPE_WEEKMATCH, false);
                break;
            }
            case RaceUIView.ButtonActionType.Goto_Vip_Race:
            {
                Debug.LogWarning("Goto_Vip_RaceGoto_Vip_RaceGoto_Vip_RaceGoto_Vip_Race");
                RoundIdManager.SetRoundID(GameInfo.Mode.ROOM_TYPE_VIPMATCH);
                MenuUIManager.instance.OnGameSelect(GameInfo.Mode.ROOM_TYPE_VIPMATCH, false);
                break;
            }
            case RaceUIView.ButtonActionType.Scroll_up:
            {
                // Positive values scroll the ranking list up and negative values scroll it down,
                // 1.2 per click.
                GetView().View_ranking.Scrollview.Scroll(1.2f);
                break;
            }
            case RaceUIView.ButtonActionType.Scroll_down:
            {
                GetView().View_ranking.Scrollview.Scroll(-1.2f);
                break;
            }
        }
    }

    
    
	public void SetAccountViewInfo(AccountInfoView info)
	{
		GetView().SetAccountInfo (info);
	}

	public AccountInfoView GetAccountViewInfo(){
		return GetView().GetAccountInfo ();
	}
    
	public void ShowRace(UISelectGameButtonView.SelectType type, PlayerState state)
	{
		// The race type is set and the view shown before the state decides which sub-panels
		// appear; a state not listed shows only the base view.
		GetView ().showRaceType (type);
		Show ();
		switch (state) 
		{
		case PlayerState.RaceBefore:
            ShowBeforeRace();
            break;
		case PlayerState.Race_During:
			ShowOnGoingRace ();
			break;
		case PlayerState.Race_DuringJoin:
			ShowOnGoingJoinRace ();
			break;
		case   PlayerState.Race_After:
			ShowFinishRace ();
			break;
		case   PlayerState.Race_AfterJoin:
			ShowFinishJoinRace ();
			break;
		}
		
		
	}
	
	
    public void ShowBeforeRace()
    {
        // Before the race: reward plus rule panels.
        GetView().CloseAllView();
        GetView().ShowRewardUIView(true);
        GetView().ShowRuleAndButtonUIView(true);
    }

    public void ShowOnGoingRace()
    {
        // During the race: ranking plus reward panels.
        GetView().CloseAllView();
        GetView().ShowRankingView(true);
        GetView().ShowRewardAndButtonUIView(true);
    }

    public void ShowOnGoingJoinRace()
    {
        // During the race, the Join variant: ranking plus during-match panels.
        GetView().CloseAllView();
        GetView().ShowRankingView(true);
        GetView().ShowDuringMatchAndButtonUIView(true);
    }

    public void ShowFinishJoinRace()
    {
        // After the race, the Join variant: top players plus result panels.
        GetView().CloseAllView();
        GetView().ShowTopPlayerUIView(true);
        GetView().ShowResultAndButtonUIView(true);
    }

    public void ShowFinishRace()
    {
        // After the race: top players plus unrated panels.
        GetView().CloseAllView();
        GetView().ShowTopPlayerUIView(true);
        GetView().ShowUnratedAndButtomUIView(true);
    }
	
	public void Hide(){
		// The roll screen is optional, so it is hidden only if it is assigned, before the view
		// itself is hidden.
		if (GetView().roll_screen)
		{
			GetView().roll_screen.HideRollScreen();
		}
		GetView ().Hide ();
	
	}
}
