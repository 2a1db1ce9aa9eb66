/*
 * Turns one table-result payload into per-suit results and a ranking for the round. The
 * constructor builds five poker groups, banker first and then spades, hearts, clubs and diamonds,
 * plus one VarityResult per suit. It records the current player's per-suit amounts and stores the
 * rest of each suit total under UserID(-1). The query methods then sum those per-suit
 * dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.brabenor.niuniu.common {
	public class BaccaratResult {
		public const int MostMax = 3;				//得分最多者的个数
		public PokerGroup[] pokers;					//发的牌
		public Dictionary<Poker.Variety, VarityResult> varity_result;
		private DataNameCoinAvatar[] most_winlose;	//以 得分最多的人降序排
		public int user_coin;						//玩家的筹码
		public int user_winloss;					//玩家输赢
		public int pumping = 6;						//抽水比例 为6
		public int banker_monney;
		public bool[] winloss_entry = new bool[4];
		public BaccaratResult(com.brabenor.niuniu.protocal.PayloadNNM4TableResult res) {
			this.pokers = new PokerGroup[5];
			this.pokers[0] = PokerGroup.GetPokerGroup(res.banker_cards.cards);
			this.pokers[1] = PokerGroup.GetPokerGroup(res.SPADES_cards.cards);
			this.pokers[2] = PokerGroup.GetPokerGroup(res.HEARTS_cards.cards);
			this.pokers[3] = PokerGroup.GetPokerGroup(res.CLUBS_cards.cards);
			this.pokers[4] = PokerGroup.GetPokerGroup(res.DIAMONDS_cards.cards);
			var my_result = res.me_result;
			banker_monney = res.banker_money;
			varity_result = new Dictionary<Poker.Variety, VarityResult>();
			varity_result.Add (Poker.Variety.Spade, new VarityResult(res.winloss_entry[0] == 'W', new Dictionary<UserID, int>(), VarityResultType(res.SPADES_rank)));
			varity_result.Add (Poker.Variety.Heart, new VarityResult(res.winloss_entry[1] == 'W', new Dictionary<UserID, int>(), VarityResultType(res.HEARTS_rank)));
			varity_result.Add (Poker.Variety.Flower, new VarityResult(res.winloss_entry[2] == 'W', new Dictionary<UserID, int>(), VarityResultType(res.CLUBS_rank)));
			varity_result.Add (Poker.Variety.Diamond, new VarityResult(res.winloss_entry[3] == 'W', new Dictionary<UserID, int>(), VarityResultType(res.DIAMONDS_rank)));
			// Per-suit payload totals in spade, heart, club, diamond order; AddResult subtracts
			// the player's share from each in place.
			int[] other_win = new int[]{
				res.SPADES_winloss ,
				res.HEARTS_winloss ,
				res.CLUBS_winloss ,
				res.DIAMONDS_winloss,
			};
			#region 记录我的
			AddResult(my_result, other_win);
			user_coin = my_result.money;
            user_winloss = my_result.winloss;
			#endregion
			#region 记录庄家
			// Only a nonzero remainder is recorded: SPADES_winloss 100 with a player spade amount
			// of 30 leaves 70 here.
			if (other_win[0] != 0) {
				varity_result[Poker.Variety.Spade].AddData(new UserID(-1), other_win[0]);
			}
			if (other_win[1] != 0) {
				varity_result[Poker.Variety.Heart].AddData(new UserID(-1), other_win[1]);
			}
			if (other_win[2] != 0) {
				varity_result[Poker.Variety.Flower].AddData(new UserID(-1), other_win[2]);
			}
			if (other_win[3] != 0) {
				varity_result[Poker.Variety.Diamond].AddData(new UserID(-1), other_win[3]);
			}
			#endregion
			List<com.brabenor.niuniu.protocal.PayloadNNM4TableResult.WinResult> res_most;
			// A zero or positive winloss picks win123 and a negative one picks loss123; the array
			// takes that list's length.
			if (my_result.winloss >= 0) {
				res_most = res.win123;
			} else {
				res_most = res.loss123;
			}
			most_winlose = new DataNameCoinAvatar[(res_most.Count)];
			for (int i = 0; i < res_most.Count; i++) {
				most_winlose[i] = new DataNameCoinAvatar(res_most[i].name, res_most[i].money, res_most[i].avater);
			}
			// winloss_entry needs at least four characters, and each one becomes true only for
			// 'W'.
			char[] sub = res.winloss_entry.ToCharArray();
			for (int i = 0; i < winloss_entry.Length; i++) {
				winloss_entry[i]= sub[i] == 'W' ? true : false;
			}
		}
		public static Poker.Variety[] val_map = new Poker.Variety[] { Poker.Variety.Spade , Poker.Variety.Heart , Poker.Variety.Flower , Poker.Variety.Diamond};


		private VarityResult.Type VarityResultType(int type) {
			return VarityResult.Type.Normal;
		}
		/// <summary>
		/// The first four comma-separated fields of SHCDwinloss are parsed as spade, heart, club
		/// and diamond amounts; fewer fields or a non-integer field throws.
		/// </summary>
		private void AddResult(com.brabenor.niuniu.protocal.PayloadNNM4TableResult.PlayerResult result, int[] other_win) {
			UserID id = new UserID( result.userid);
			string[] sub = result.SHCDwinloss.Split(',');
			int[] win = new int[4];
			for (int i = 0; i < 4; i++) {
				win[i] = int.Parse(sub[i]);
			}
			if (win[0] != 0) {
				varity_result[Poker.Variety.Spade].AddData(id, win[0]);
				other_win[0] -= win[0];
			}
			if (win[1] != 0) {
				varity_result[Poker.Variety.Heart].AddData(id, win[1]);
				other_win[1] -= win[1];
			}
			if (win[2] != 0) {
				varity_result[Poker.Variety.Flower].AddData(id, win[2]);
				other_win[2] -= win[2];
			}
			if (win[3] != 0) {
				varity_result[Poker.Variety.Diamond].AddData(id, win[3]);
				other_win[3] -= win[3];
			}
		}
		/// <summary>
		/// 计算只有最高的几个人的信息
		/// </summary>
		public void CalcRank(UserID id , string name , int coin, string icon) {
			// Keeps most_winlose sorted by coin, highest first, at a fixed length. A new entry
			// fills the first empty slot or goes before the first smaller coin, shifting the rest
			// down and dropping the last. Example: [50, 20, 10] with 30 becomes [50, 30, 20].
			for (int i = 0; i < most_winlose.Length; i++) {
				if (most_winlose[i] == null) {
					most_winlose[i] = new DataNameCoinAvatar(name, coin, icon);
					break;
				} else {
					if (coin > most_winlose[i].coin) {
						for (int j = most_winlose.Length - 1; j > i; j--) {
							most_winlose[j] = most_winlose[j - 1];
						}
						most_winlose[i] = new DataNameCoinAvatar(name, coin, icon);
						break;
					}
				}
			}
		}
		/// <summary>
		/// 获取玩家的 输赢
		/// </summary>
		internal int GetPlayerWin(UserID id) {
			// A suit without an entry for the user adds 0.
			int win_all = 0;
			foreach (var dic in varity_result) {
				win_all += dic.Value.GetPlayerWin(id);
			}
			return win_all;
		}
		internal DataNameCoinAvatar[] GetMostPlayer() {
			return most_winlose;
		}
		internal int GetBankerWin() {
			// Negates every entry in every suit, so after the constructor it equals minus the sum
			// of the four payload suit totals.
			int all = 0;
			foreach (var dic in varity_result) {
				all += dic.Value.GetWinsAll();
			}
			return -all;
		}
	}
}
