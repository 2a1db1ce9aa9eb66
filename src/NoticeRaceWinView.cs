/*
 * Fills a race-win notice from a dictionary of race results and raises Close or Award events for
 * its controller. Show reads the race tag, rank, score, optional reward name and race ID from the
 * dictionary. The player's icon and name come from PlayerMsg instead.
 */
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.commonality.inter;
using com.brabenor.commonality;




public class NoticeRaceWinView : com.brabenor.ui.UIViewM
{
	GameInfo.Mode gamemode;
	IUIUtil imp;
    public enum Event
    {
        Close,
        Award
    }

    [SerializeField]
    GameObject btn_award;

    [SerializeField]
    UISprite player_icon;

    public int raceid;
	
    [SerializeField]
    UISprite position_bg;
    [SerializeField]
    UILabel player_name;
    [SerializeField]
    UILabel player_score;
    [SerializeField]
    UILabel player_prize;
    [SerializeField]
    UILabel race_season;

    public UISprite Player_icon
    {
        get { return player_icon; }
        set { player_icon = value; }
    }

    public UISprite Position_bg
    {
        get { return position_bg; }
        set { position_bg = value; }
    }

    public UILabel Player_name
    {
        get { return player_name; }
        set { player_name = value; }
    }

    public UILabel Player_score
    {
        get { return player_score; }
        set { player_score = value; }
    }

    public UILabel Player_prize
    {
        get { return player_prize; }
        set { player_prize = value; }
    }

    private void Start()
    {
        // Only the award button gets a click handler here.
        UITool.RegistClickFun(btn_award, OnAward);
    }

    public void OnClose(UnityEngine.GameObject go)
    {
        this.CallEvent(Event.Close);
    }

    public void OnAward(UnityEngine.GameObject go)
    {
        this.CallEvent(Event.Award);
    }

    void Update()
    {
        // The back key hides the view directly without raising Close, so the controller's OnEvent
        // does not run.
        if (GamePadUtils.IsBackKeyDown())
        {
            Hide();
        }
    }

    public void SetPosition_Bg(int rank)
    {
        // Ranks 1 to 3 each get their own background; any other value, including 0 or a negative
        // number, uses the fourth.
        if (rank == 1)
            Position_bg.spriteName = "bg_finish_first";
        else if(rank==2)
            Position_bg.spriteName = "bg_finish_second";
        else if(rank==3)
            Position_bg.spriteName = "bg_finish_third";
        else
            Position_bg.spriteName = "bg_finish_four";
        
    }
    public void SetGameMode(string race_tag)
    {
		// The tag arrives as text. An unknown tag shows the generic message and leaves gamemode at
		// its previous value.
		switch(race_tag)
		{
		case "1":
            race_season.text = "恭喜您在日常赛中获得";
			gamemode = GameInfo.Mode.ROOM_TYPE_DAILYMATCH;
			break;
		case "2":
            race_season.text = "恭喜您在周赛中获得";
			gamemode = GameInfo.Mode.ROOM_TYPE_WEEKMATCH;
			break;
		case "3":
            race_season.text = "恭喜您在VIP赛中获得";
			gamemode = GameInfo.Mode.ROOM_TYPE_VIPMATCH;
			break;
        default:
            race_season.text = "恭喜您获得";
            break;
		}
    }

    public void Show(Dictionary<string, object> dic)
    {
        base.Show();
        // raceTag must be a string, and rank, rankValue and raceID must be boxed ints. A missing
        // key or a different boxed type throws before the notice is fully filled.
        SetGameMode((string)dic["raceTag"]);
        this.player_icon.spriteName = PlayerMsg.PlayerIcon;
        this.player_name.text = PlayerMsg.PlayerName;
        SetPosition_Bg((int)dic["rank"]);
        this.player_score.text = ((int)dic["rankValue"]) + "";
        // rewardname is optional; without it the prize label keeps whatever text it had before.
        if (dic.ContainsKey("rewardname"))
        {
            this.player_prize.text = (string)dic["rewardname"];
        }
        raceid = (int)dic["raceID"];
    }

	internal void BindCommonality (IUIUtil imp)
	{
		this.imp = imp;
	}

}
