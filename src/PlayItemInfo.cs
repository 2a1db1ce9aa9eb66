/*
 * Holds the data for one ranking-list row: user ID, position, icon name, player name, score and
 * award text, with get/set properties over private fields.
 */
using System;
using UnityEngine;

public class PlayItemInfo
{
    private int userid;
    private int position;
    private string player_icon;
    private string player_name;
    /// <summary>
    /// The score is an unsigned 64-bit value, while MatchInfo.RankInfo.value is an int, so copying
    /// between them needs an explicit conversion.
    /// </summary>
    private UInt64 player_score;
    private string player_award;

    public PlayItemInfo()
    {

    }

    /// <summary>
    /// Only the position is set here; the strings stay null, and the ID and score stay 0.
    /// </summary>
    public PlayItemInfo(int player_position)
    {
        this.position = player_position;
    }

    public PlayItemInfo(int userid, int player_position, string playicon, string playname, UInt64 score, string play_award)
    {
        this.userid = userid;
        this.position = player_position;
        this.player_icon = playicon;
        this.player_name = playname;
        this.player_score = score;
        this.player_award = play_award;
    }


    public int Userid 
    {
        get { return userid; }
        set { userid = value; }
    }
    public int Position
    {
        get { return position; }
        set { position = value; }
    }

    public string Player_icon
    {
        get { return player_icon; }
        set { player_icon = value; }
    }

    public string Player_name
    {
        get { return player_name; }
        set { player_name = value; }
    }

    public UInt64 Player_score
    {
        get { return player_score; }
        set { player_score = value; }

    }

    public string Player_award
    {
        get { return player_award; }
        set { player_award = value; }
    }
}
