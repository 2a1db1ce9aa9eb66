/*
 * Plain data types for match standings, rewards and past winners, plus a two-way mapping between
 * game modes and selection-button types. MatchInfo holds one match's schedule strings, the
 * player's own RankInfo, the top players and the reward list. RankInfo and Reward each keep a
 * parameterless constructor, so they can be built empty and filled field by field.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using com.brabenor.ui;
using com.brabenor.fish.ui;
using com.brabenor.commonality;

public class GamoModeAndSelectType
{
    /// <summary>
    /// Only the daily, weekly and VIP modes map to race types; every other mode, including the
    /// more-match mode, falls back to Game1.
    /// </summary>
    public static UISelectGameButtonView.SelectType GameMode2SelectType(GameInfo.Mode mode)
    {
        UISelectGameButtonView.SelectType result = UISelectGameButtonView.SelectType.Game1;
        switch (mode)
        {
            case GameInfo.Mode.ROOM_TYPE_DAILYMATCH:
                result = UISelectGameButtonView.SelectType.Race_Daily;
                break;
            case GameInfo.Mode.ROOM_TYPE_WEEKMATCH:
                result = UISelectGameButtonView.SelectType.Race_Week;
                break;
            case GameInfo.Mode.ROOM_TYPE_VIPMATCH:
                result = UISelectGameButtonView.SelectType.Race_Vip;
                break;               
        }
        return result;
    }

    public static GameInfo.Mode SelectType2GameMode(UISelectGameButtonView.SelectType type)
    {
        // Non-race types fall back to practice, so the round trip loses information: the
        // more-match mode becomes Game1 above and then becomes practice here.
        GameInfo.Mode result = GameInfo.Mode.ROOM_TYPE_PRACTISE;
        switch (type)
        {
            case UISelectGameButtonView.SelectType.Race_Daily:
                result = GameInfo.Mode.ROOM_TYPE_DAILYMATCH;
                break;
            case UISelectGameButtonView.SelectType.Race_Week:
                result = GameInfo.Mode.ROOM_TYPE_WEEKMATCH;
                break;
            case UISelectGameButtonView.SelectType.Race_Vip:
                result = GameInfo.Mode.ROOM_TYPE_VIPMATCH;
                break;
        }
        return result;
    }
}
public class HistoryRaceInfo
{
    public int raceType = 1;
    public int matchID;
    public List<Winner> winners;


    public class Winner
    {
        public int userid;
        public string nickname;
        public int rank;
        public int score;
        public string rewardname;
    }
}

public class MatchInfo
{
	public int game_id;
	public int game_status;
	public bool userisjoin;
	/// <summary>
	/// The match view passes these times on unchanged, as strings, to the remaining-time helper.
	/// </summary>
	public string begin_time;
	public string finish_time;
	public string game_rule;
	public RankInfo myrankinfo;
	public List<RankInfo> topplayer;
    public List<Reward> rewards;
    public int is_received;

    public class RankInfo
    {
        public int UserID;
        public string username;
        public string avatar;
        /// <summary>
        /// rank is the standing number, where lower is better, and value is the score. The match
        /// view uses them for the rank arrows and the score text.
        /// </summary>
        public int rank;
        public int value;
        /// <summary>
        /// This can stay null, because the five-argument constructor leaves it unset; the match
        /// view then shows a placeholder award text.
        /// </summary>
        public Reward reward;

        public RankInfo() { }

        public RankInfo(int UserID, string username, string avatar, int rank, int value)
        {
            this.UserID = UserID;
            this.username = username;
            this.avatar = avatar;
            this.rank = rank;
            this.value = value;
        }

        public RankInfo(int UserID, string username, string avatar, int rank, int value,Reward reward)
        {
            this.UserID = UserID;
            this.username = username;
            this.avatar = avatar;
            this.rank = rank;
            this.value = value;
            this.reward = reward;
        }
    }

    public class Reward
    {
		
        public int award_position;
        public string award_name;
        public string url_pic;

        public Reward() { }

        public Reward(string award_name,string url_pic)
        {
            this.award_name = award_name;
            this.url_pic = url_pic;
        }
        public Reward(int award_position, string award_name, string url_pic)
        {
            this.award_position = award_position;
            this.award_name = award_name;
            this.url_pic = url_pic;
        }

    }
}
