/*
 * Fills a fixed set of ranking rows with the top players of one match mode. SetGameMode picks the
 * mode, and Show then reads that mode's MatchInfo from MenuUIManager.GetMatchInfo(). Show writes
 * each entry of its topplayer list into the row with the same index. SetTopplayerList keeps a
 * separate per-mode dictionary of row arrays, which GetRewardList reads back; Show does not use
 * it.
 */
using System;
using System.Web;
using System.Collections.Generic;
using static GameInfo;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.fish.ui
{
    [Serializable]
    public class TopPlayerUIView : UIViewM   
    {
        [SerializeField]
        private TopPlayer[] topplayer_lists;
        private GameInfo.Mode gamemode;
        private Dictionary<Mode,TopPlayer[]> dic_mode_topplayer = new Dictionary<Mode,TopPlayer[]>();

        void Start()
        {
        }

        void Update()
        {
        }

        public void SetGameMode(GameInfo.Mode gamemode)
        {
            this.gamemode = gamemode;
        }

        /// <summary>
        /// A null or empty array is ignored, so an earlier list for the mode stays; any other array
        /// replaces the earlier list.
        /// </summary>
        public void SetTopplayerList(GameInfo.Mode game_mode,TopPlayer[] topplayer_lists)
        {
            if (topplayer_lists != null && topplayer_lists.Length > 0)
            {
                if (dic_mode_topplayer.ContainsKey(game_mode))
                {
                    dic_mode_topplayer.Remove(game_mode);
                    dic_mode_topplayer.Add(game_mode, topplayer_lists);
                }
                else
                {
                    dic_mode_topplayer.Add(game_mode, topplayer_lists);
                }
            }
        }

        public TopPlayer[] GetRewardList(GameInfo.Mode game_mode)
        {
            // Throws KeyNotFoundException for a mode that was never stored with a non-empty list.
            return dic_mode_topplayer[game_mode];
        }

        public override void Show()
        {
            base.Show();
            Debug.LogWarning("TopPlayerUIView:"+gamemode);
            MatchInfo match_info = MenuUIManager.GetMatchInfo()[gamemode];
            for (int i = 0; i < topplayer_lists.Length;i++ )
            {
                // Rows past the end of the ranking are blanked and get sprite "0", so three
                // entries and five rows leave rows 3 and 4 empty.
                if (match_info.topplayer.Count <= i || match_info.topplayer.Count==0)
                {
                    topplayer_lists[i].player_name.text = string.Empty;
                    topplayer_lists[i].player_pic.spriteName = "0";
                    topplayer_lists[i].player_award.text = string.Empty;
                }
                else
                {
                    MatchInfo.RankInfo rank_info = match_info.topplayer[i];
                    string strsf = rank_info.avatar;
                    string sfback = "0";
                    // Only the avatar strings "0" through "16" are used as sprite names; anything
                    // else, such as "17" or "05", falls back to "0".
                    for (int j = 0; j < 17; j++)
                    {
                        if (strsf.Equals(j + string.Empty))
                        {
                            sfback = strsf;
                            break;
                        }
                    }
                    // Usernames arrive URL-encoded and are decoded for display.
                    topplayer_lists[i].player_name.text = HttpUtility.UrlDecode(rank_info.username);
                    topplayer_lists[i].player_pic.spriteName = sfback;
                    if (rank_info.reward != null)
                    {
                        topplayer_lists[i].player_award.text = rank_info.reward.award_name;
                    }
                    else
                    {
                        topplayer_lists[i].player_award.text = "无";
                    }
                }
            }
        }

    }
}
