/*
 * Turns a ResultData into one of twelve ResultPointTypes and passes it to the ResultDataView it
 * owns. The player's role comes from the bet and win amounts, the room mode from game_mode, and
 * the tip flag from the bet data found for the result. For 1v1 rooms it also rewrites the player
 * data string before showing the result. Init must run first so that the view's close button hides
 * the data again.
 */
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.tool;
using com.brabenor.FishRunning2.config;

namespace com.brabenor.FishRunning2.ui
{
    public class ResultUIView : UIViewM 
    {
        [SerializeField]
        private ResultDataView result_data;

        public void Init()
        {
            result_data.Regist(Close);
            HideData();
        }

        public void HideData()
        {
            result_data.Hide();
        }

        /// <summary>
        /// Copies the data before SetPlayerData changes it, so the winner string is built from the
        /// original values. When no bet data is found for the result, nothing is shown.
        /// </summary>
        public void ShowResultData(ResultData data)
        {
            TestTool.Log("tag_fishrunning2","ShowResultData()----data= "+data);
            if(data != null)
            {
                ResultData start_data = new ResultData(data);
                BetData temp = FishRunningConfig.GetBetData(data.result);
                if(temp != null)
                {
                    ResultType type = ResultType.Spectator;
                    // Example: bet 100 and win 0 is Lost; bet 0 is always Spectator; a bet with a
                    // negative win also falls through to Spectator.
                    if(data.player_bet > 0 && data.player_win > 0)
                    {
                        type = ResultType.Win;
                    }
                    else if(data.player_bet > 0 && data.player_win == 0)
                    {
                        type = ResultType.Lost;
                    }
                    else
                    {
                        type = ResultType.Spectator;
                    }
                    TestTool.Log("tag_fishrunning2","ShowResultData()----type= "+type+"---data.game_mode="+data.game_mode);
                    if(data.game_mode == GameInfo.Mode.ROOM_TYPE_FACC1v1)
                    {
                        // In 1v1 rooms, losers and spectators get empty player data, and winners
                        // get "nickname,avatar,win" joined by commas.
                        if(type == ResultType.Lost || type == ResultType.Spectator)
                        {
                            data.SetPlayerData(string.Empty);
                        }
                        else
                        {
                            string temp_str = start_data.player_info.nickname+","+start_data.player_info.avatar+","+start_data.player_win;
                            data.SetPlayerData(temp_str);
                        }
                        TestTool.Log("tag_fishrunning2","ShowResultData="+data.GetPlayerData);
                        SetFacc1v1ResultData(data,temp,type);
                    }
                    else
                    {
                        SetFaccResultData(data, temp, type);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the FACC type from the role, with the _Tip variant when the bet data is a tip.
        /// </summary>
        private void SetFaccResultData(ResultData data,BetData temp,ResultType type)
        {
            switch(type)
            {
                case ResultType.Spectator:
                    if(temp.tip)
                    {
                        result_data.ShowResult(data,ResultPointType.FACC_Spectator_Tip);
                    } else {
                        result_data.ShowResult(data,ResultPointType.FACC_Spectator);
                    }
                    break;
                case ResultType.Win:
                    if(temp.tip)
                    {
                        result_data.ShowResult(data,ResultPointType.FACC_Win_Tip);
                    } else {
                        result_data.ShowResult(data,ResultPointType.FACC_Win);
                    }
                    break;
                case ResultType.Lost:
                    if(temp.tip)
                    {
                        result_data.ShowResult(data,ResultPointType.FACC_Lost_Tip);
                    } else {
                        result_data.ShowResult(data,ResultPointType.FACC_Lost);
                    }
                    break;
            }
        }

        /// <summary>
        /// Same choice as SetFaccResultData but with the FACC1v1 types, which ResultDataView maps
        /// back onto FACC positions.
        /// </summary>
        private void SetFacc1v1ResultData(ResultData data,BetData temp,ResultType type)
        {
            TestTool.Log("tag_fishrunning2","SetFacc1v1ResultData()----data= "+data+"---temp="+temp+"---type="+type);
            switch(type)
            {
            case ResultType.Spectator:
                if(temp.tip)
                {
                    result_data.ShowResult(data,ResultPointType.FACC1v1_Spectator_Tip);
                } else {
                    result_data.ShowResult(data,ResultPointType.FACC1v1_Spectator);
                }
                break;
            case ResultType.Win:
                if(temp.tip)
                {
                    result_data.ShowResult(data,ResultPointType.FACC1v1_Win_Tip);
                } else {
                    result_data.ShowResult(data,ResultPointType.FACC1v1_Win);
                }
                break;
            case ResultType.Lost:
                if(temp.tip)
                {
                    result_data.ShowResult(data,ResultPointType.FACC1v1_Lost_Tip);
                } else {
                    result_data.ShowResult(data,ResultPointType.FACC1v1_Lost);
                }
                break;
            }
        }

        /// <summary>
        /// Passed to the view as its close callback, so closing the view hides the data once more
        /// here.
        /// </summary>
        public void Close()
        {
            HideData();
        }
    }
}
