/*
 * Holds one round's result for display: the player's bet and win, player and banker info, the
 * result string, the mode, the banker flag, and other players' scores parsed from a pipe-separated
 * string. Every constructor first resets state through Init. The copy constructor copies the
 * fields and then reparses the copied string, so it rebuilds the list instead of sharing it.
 */
using System;
using System.Collections.Generic;

using com.brabenor.tool;

namespace com.brabenor.FishRunning2.ui
{
	public class ResultData
	{
		public List<FaccGamePlayerInfo> players_result_info;// 其他人的得分信息
		#region player from net string
		public int player_bet;// 玩家押注
		public int player_win;// 　玩家赢分
		public FaccGamePlayerInfo player_info;// 玩家信息
		public FaccGamePlayerInfo banker_info;// 庄家信息
		#endregion

		#region from GameInfo
		// 游戏结果
		public string result;
		// 是否为庄家
		public bool banker;
		// 游戏模式
		public GameInfo.Mode game_mode;
		#endregion

		#region player_data string
		private string player_data;
		#endregion

		#region constructor
		public ResultData()
		{
			Init();
		}

		public ResultData(string player_data)
		{
			Init();
			SetPlayerData(player_data);
		}


		/// <summary>
		/// A null source leaves only the defaults set by Init.
		/// </summary>
		public ResultData(ResultData info)
		{
			Init();
			if (info == null)
				return;

			this.banker = info.banker;
			this.player_bet = info.player_bet;
			this.player_win = info.player_win;
			this.player_info.nickname = info.player_info.nickname;
			this.player_info.avatar = info.player_info.avatar;
			this.player_info.rmb = info.player_info.rmb;
			this.player_info.money = info.player_info.money;
			this.banker_info.nickname = info.banker_info.nickname;
			this.banker_info.avatar = info.banker_info.avatar;
			this.banker_info.rmb = info.banker_info.rmb;
			this.banker_info.money = info.banker_info.money;
			this.result = info.result;
			this.player_data = info.GetPlayerData;
			this.game_mode = info.game_mode;
			SetPlayerData(this.player_data);
		}

		private void Init()
		{
			player_data = string.Empty;
			player_info = new FaccGamePlayerInfo(false);
			banker_info = new FaccGamePlayerInfo(true);
			players_result_info = new List<FaccGamePlayerInfo>();
			game_mode = GameInfo.Mode.ROOM_TYPE_TEN_THOUSAND;
			banker = false;
		}
		#endregion

		#region get method
		public string GetPlayerData {
			get{ return player_data; }
		}
		#endregion

		#region set method
		/// <summary>
		/// Records are split on '|' and fields on ','. For example, "a,b,5|c,d,7" yields two
		/// entries with rmb 5 and 7. A non-numeric third field makes int.Parse throw.
		/// </summary>
		public void SetPlayerData(string player_data)
		{
			TestTool.Log("tag_fishrunning2", "SetPlayerData()----player_data= " + player_data);
			if(string.IsNullOrEmpty(player_data))
			{
				// An empty or null input becomes one entry with an empty nickname and avatar and
				// rmb 0. The substituted text is what gets stored.
				player_data = ",0,0";
			}
			TestTool.Log("tag_fishrunning2", "SetPlayerData()-111---player_data= " + player_data);
			players_result_info.Clear();
			this.player_data = player_data;
			string[] p_datas = player_data.Split('|');
			int length = p_datas.Length;
			for (int i = 0; i < length; ++i)
			{
				
				if (i < p_datas.Length)
				{					
					string[] data = p_datas[i].Split(',');
					if (data.Length < 3)
					{
						// A record with fewer than three fields stops parsing, and the entries
						// already added stay.
						return;
					}
					FaccGamePlayerInfo info = new FaccGamePlayerInfo(false);
					info.nickname = data[0].Trim();
					info.avatar = data[1].Trim();
					info.rmb =  int.Parse(data[2].Trim());
					players_result_info.Add(info);
				}
			}
			
		}
		#endregion

		#region puclic method

		/// <summary>
		/// The incoming banker flag picks which stored info is updated. A null argument changes
		/// nothing.
		/// </summary>
		public void ResumePlayerInfo(FaccGamePlayerInfo info)
		{
			if (info != null)
			{
				if (info.banker)
				{
					banker_info.ResumeInfo(info);
				}
				else
				{
					player_info.ResumeInfo(info);
				}
			}
		}

		#endregion
	}
}
