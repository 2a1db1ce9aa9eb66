/*
 * Shows the player's standing in one match mode (icon, name, rank, score, reward and a countdown)
 * and turns its button into a race action for that mode. Show looks up the mode's MatchInfo
 * through MenuUIManager, feeds the player's own rank entry into the setters, and starts a
 * remaining-time request that passes this view as the callback object. onBack rewrites the
 * countdown label from the state and time text it receives. game_mode must be set first, through
 * setGameMode or setRaceLasttime, because both Show and the button click branch on it.
 */
using UnityEngine;
using System;
using com.brabenor.commonality;
using com.brabenor.ui;

public class DuringMatchAndButtonUIView : com.brabenor.ui.UIViewM, com.brabenor.commonality.TimeCallback
{
	[SerializeField]
	UISprite player_icon;
	[SerializeField]
	UILabel player_name;
    [SerializeField]
    UILabel play_positon;
    [SerializeField]
    UILabel play_score;
    [SerializeField]
    UILabel play_award;
    [SerializeField]
    UILabel race_lasttime;
    [SerializeField]
    UISprite spi_up;
    [SerializeField]
    UISprite sro_up;
    [SerializeField]
    UISprite spi_down;

    /// <summary>
    /// These are static, so every instance shares the last score and rank shown, and the values
    /// survive across Show calls. A score of 0 and a rank of Int32.MaxValue mean nothing has been
    /// shown yet.
    /// </summary>
    private static int old_sroce;
    private static int old_position = Int32.MaxValue;
    [SerializeField]
    GameObject btn_goto_race;
    GameInfo.Mode game_mode;
       
    System.Action<RaceUIView.ButtonActionType> btn_race_fun;

    internal void RegistRaceButtonClickFun(System.Action<RaceUIView.ButtonActionType> fun)
    {
        // Gotorace calls this delegate without a null check, so registration must happen before
        // the button can be clicked.
        btn_race_fun = fun;
        UITool.RegistClickFun(btn_goto_race, Gotorace);
    }

    public void setGameMode(GameInfo.Mode game_mode)
    {
        this.game_mode = game_mode;
    }
	public void SetPlayerIcon(string icon_name)
	{
		player_icon.spriteName = icon_name;
	}
    public void SetPlayerName(string playername)
    {
        player_name.text = playername;
    }
    public void SetPlayerPosition(int play_posi)
    {
        // Lower rank numbers are better. Old 5 and new 3 show the up arrow; old 3 and new 5 show
        // the down arrow. An equal rank, or the first call while old_position still holds
        // Int32.MaxValue, hides both arrows.
        if (play_posi < old_position && old_position != Int32.MaxValue)
        {
            spi_up.enabled = true;
            spi_down.enabled = false;
        }
        else if (play_posi > old_position)
        {
            spi_up.enabled = false;
            spi_down.enabled = true;
        }
        else
        {
            spi_up.enabled = false;
            spi_down.enabled = false;
        }
		play_positon.text = play_posi.ToString();
        old_position = play_posi;
    }
    public void SetPlayerScore(int play_sc)
    {
        // The arrow shows on any change after a nonzero score has been recorded. Old 0 and new 120
        // hide it; old 120 and new 150 show it; old 120 and new 120 hide it.
        if (play_sc == old_sroce || old_sroce == 0)
            sro_up.enabled = false;
        else
            sro_up.enabled = true;
        old_sroce = play_sc;
		play_score.text = play_sc.ToString();
    }
    public void SetPlayerAward(string play_aw)
    {
        play_award.text = play_aw;
    }
    public void setRaceLasttime(GameInfo.Mode game_mode,string race_lasttime)
    {
        this.game_mode = game_mode;
        this.race_lasttime.text = race_lasttime;
    }
	void Gotorace(GameObject go)
	{
        // Modes without a case here, such as practice, do nothing on click.
        switch (game_mode)
        {
            case GameInfo.Mode.ROOM_TYPE_DAILYMATCH:
                btn_race_fun(RaceUIView.ButtonActionType.Goto_Daily_Race);
                break;
            case GameInfo.Mode.ROOM_TYPE_WEEKMATCH:
                btn_race_fun(RaceUIView.ButtonActionType.Goto_Week_Race);
                break;
            case GameInfo.Mode.ROOM_TYPE_VIPMATCH:
                btn_race_fun(RaceUIView.ButtonActionType.Goto_Vip_Race);
                break;
            case GameInfo.Mode.ROOM_TYPE_MOREMATCH:
                btn_race_fun(RaceUIView.ButtonActionType.Goto_More_Race);
                break;
        }
	}

    public override void Show()
    {
        base.Show();
        MatchInfo info = MenuUIManager.GetMatchInfo()[game_mode];
        MatchInfo.RankInfo my_info = info.myrankinfo;
        // A null reward shows a fixed placeholder text instead of an award name.
        if (my_info.reward == null)
            SetPlayerAward("无");
        else
            SetPlayerAward(my_info.reward.award_name);
        SetPlayerIcon(my_info.avatar);
        SetPlayerName(my_info.username);
        SetPlayerPosition(my_info.rank);
        SetPlayerScore(my_info.value);
        GameTimeHelper.instance.GetRemainingTime(race_lasttime,info.begin_time, info.finish_time, this,game_mode);
    }

    public void onBack(string str, GameTimeHelper.State state, GameInfo.Mode mode)
    {
        // Unity's object truth test is false once the label is destroyed, so a callback that
        // arrives after the view is gone changes nothing.
        if (race_lasttime)
        {
            if (state.Equals(GameTimeHelper.State.Before))
                race_lasttime.text = ("距离比赛开始还剩："+str);
            else if (state.Equals(GameTimeHelper.State.Started))
            {
                race_lasttime.text = ("距离比赛结束还剩："+str);
                // This fires only when the text exactly matches this string, so it depends on the
                // time format the helper produces.
                if ("00:00:01".Equals(str) && MenuUIManager.instance.controller_race != null)
                {
                
                    MenuUIManager.instance.controller_race.ShowFinishJoinRace();
                }
            }
            else if (state.Equals(GameTimeHelper.State.End))
            {
                race_lasttime.text = "比赛已结束";
                MenuUIManager.instance.controller_race.ShowRace(MenuUIManager.instance.GetSelectType(mode), RaceUIController.PlayerState.Race_AfterJoin);
            }
        }
    }
}
