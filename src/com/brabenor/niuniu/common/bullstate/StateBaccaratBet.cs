/*
 * Drives the betting phase of a four-area table game whose areas are keyed by card suit.
 * ResponseRoom must run first to supply the chip values and the per-player bet percentage. Tapping
 * an area only sends a bet request; the server's ResponseBetBaccarat is what records the amount in
 * the per-area, per-user totals, refreshes which chips can be used and starts the chip-flight
 * animation. Update counts down the betting clock and resets a click counter once a second passes
 * with no click. Clicks beyond that counter's threshold send their bets in pairs.
 */
using System.Collections.Generic;
using System;
using com.brabenor.tool;

namespace com.brabenor.niuniu.common.bullstate {
	public class StateBaccaratBet : StateBase {
		private float clock;

		/// <summary>
		/// Static, so every instance shares the chip values set by the latest ResponseRoom.
		/// </summary>
		public static int[] bet_chips;
		private int select_tap = -1;
		private int select_tap_temp = -1;	//便于临时记录
		/// <summary>
		/// Remembers the last non-negative chip selection so it can be restored after select_tap
		/// has dropped to -1.
		/// </summary>
		private int select_zancun;

		private bool is_banker;//是否庄家

		private Dictionary<Poker.Variety, Dictionary<UserID, int>> dic;//记录每个位子每个玩家的投注数
        //每人最下注比例
        private int max_bet_precent;
        //投注checker
        private int click_num = 15;          //1秒内超过这个次数
        private float click_time = 1;       //每秒点击的限制
        private int click_now;                   //现在点击的次数
        private float click_time_now;       //点击的时间

        public StateBaccaratBet(IBullState game, IBullTable table):base(game, table){
			dic = new Dictionary<Poker.Variety, Dictionary<UserID, int>>();
			dic.Add(Poker.Variety.Diamond, new Dictionary<UserID, int>());
			dic.Add(Poker.Variety.Flower, new Dictionary<UserID, int>());
			dic.Add(Poker.Variety.Heart, new Dictionary<UserID, int>());
			dic.Add(Poker.Variety.Spade, new Dictionary<UserID, int>());
		}

		public override void OnStateEnter(){
			game.GetUIRequest().ShowBetArea(OnBetAreaSelect);
			if(select_tap < 0){
				select_tap = select_zancun;
			}
			UpdateButton();
		}

		private void UpdateButton() {
			BullPlayer player = table.GetPlayer();
			int bet_total = GetPlayerBetTotal();
            //可投上限
            int bet_limit = (int)(player.GetCoin() *( max_bet_precent/ 100f))- GetPlayerBetTotal();
            //按钮置灰限制
            //所有人可投
            bool[] buttons_enable = new bool[bet_chips.Length];
            int limit_player = GetBankerLimitMoney();
            for (int i = 0; i < buttons_enable.Length; i++) {
                int bet = bet_chips[i];
                // A chip is usable only for a non-banker, within the player's own cap, and within
                // what the banker can still cover after all bets so far.
                buttons_enable[i] = !is_banker && bet <= bet_limit && bet <= limit_player - GetAllPlayerBetTotal();
            }
            game.GetUIRequest().ShowBetEnable(buttons_enable);
            // Walks the selection down to the highest enabled chip at or below it, ending at -1 if
            // none is enabled.
            while (select_tap >= 0 && !buttons_enable[select_tap]) {
                select_tap--;
            }
            if (select_tap != select_tap_temp) {
                select_tap_temp = select_tap;
                if (select_tap >= 0) {
                    select_zancun = select_tap;
                }
                OnBetSelect(select_tap);
            }
        }

		private int GetBankerLimitMoney() {
			UserID banker_id = table.GetBankerID();
            if (banker_id.GetValue() == -1) {
                // A banker ID of -1 is treated as no banker and gives a fixed cap of 20000000;
                // otherwise the cap is half the banker's coins.
                return 20000000;
			}
			DataNameCoinAvatar limit_banker = table.GetBanker();
			return limit_banker.coin / 2;
		}

		public void OnBetAreaSelect(Poker.Variety index){
			BullPlayer player = table.GetPlayer();
			// When no chip is usable, the hint explains why: it checks for the banker first, then
			// whether coins are under twice the smallest chip, and otherwise shows the betting
			// cap.
			if(select_tap < 0){
				if (is_banker) {
					game.GetUIRequest().ShowTableHint(DatasetText.GetText("Baccarat_Table_ZhuangjiaNoBet"), hintPos.mid);
				}else if(player.GetCoin() < 2 * bet_chips[0]){
					game.GetUIRequest().ShowTableHint(DatasetText.GetText("Table_Under_Water"), hintPos.mid);
				}else{
					game.GetUIRequest().ShowTableHint(DatasetText.GetText("Baccarat_Table_BetShangxian"), hintPos.mid);
				}
				return;
			}
            // Each click restarts the idle timer, so click_now only returns to zero after a full
            // click_time second with no clicks (see Update).
            click_time_now = 0;
            click_now++;
            // Past click_num rapid clicks, each tap sends two bets of the selected chip, and only
            // if twice the chip still fits in the player's coins.
            if (click_now > click_num) {
                int bettotal = GetPlayerBetTotal();
                if (bettotal + 2 * bet_chips[select_tap] <= player.GetCoin()) {
                    game.GetServerRequest().RequestBaccaratBet(index, bet_chips[select_tap]);
                    game.GetServerRequest().RequestBaccaratBet(index, bet_chips[select_tap]);
                }
            } else {
                int bettotal = GetPlayerBetTotal();
                if (bettotal + bet_chips[select_tap] <= player.GetCoin()) {
                    game.GetServerRequest().RequestBaccaratBet(index, bet_chips[select_tap]);
                }
            }
		}

		private string[] GetBetString(int[] bet_chips) {
			string[] chips = new string[bet_chips.Length];
			for(int i = 0; i < chips.Length; i++) {
				chips[i] = StringTool.GetCoinText(bet_chips[i], false).Replace("万", "W");
			}
			return chips;
		}

		public int GetPlayerBetTotal() {
			return GetPlayerBet(Poker.Variety.Spade) + GetPlayerBet(Poker.Variety.Heart) + 
				GetPlayerBet(Poker.Variety.Flower) + GetPlayerBet(Poker.Variety.Diamond);
		}

		public int GetPlayerBet(Poker.Variety val) {
			// Reads the local player's amount in one area, giving 0 when they have not bet there.
			Dictionary<UserID, int> bet_var = dic[val];
			BullPlayer player = table.GetPlayer();
			if (bet_var.ContainsKey(player.GetID())) {
                return bet_var[player.GetID()];
			}
			return 0;
		}

		public int GetAllPlayerBetTotal() {
			return GetVarityBetTotal(Poker.Variety.Spade) + GetVarityBetTotal(Poker.Variety.Heart) + GetVarityBetTotal(Poker.Variety.Flower) + GetVarityBetTotal(Poker.Variety.Diamond);
		}

		private void OnBetSelect(int obj){
			BullPlayer player = table.GetPlayer();
			// Selects the chip only if its value is within the player's coins. Otherwise the UI
			// shows no selection while select_tap keeps its old value.
			if(obj >= 0 && bet_chips[obj] <= player.GetCoin()){
				select_tap = obj;
			    select_tap_temp = select_tap;
				game.GetUIRequest().ShowBetTap(select_tap);
			}else{
				game.GetUIRequest().ShowBetTap(-1);
			}
		}

		public override void OnNewTurn () {
			// Empties the four per-area tables in place; the areas themselves stay registered.
			dic[Poker.Variety.Diamond].Clear();
			dic[Poker.Variety.Flower].Clear();
			dic[Poker.Variety.Heart].Clear();
			dic[Poker.Variety.Spade].Clear();
			game.GetUIRequest().ClearBet();
		}

		public override void OnStateLeave () {
			game.GetUIRequest().HideTableHint();
		}

		public override void Update (float step)
		{
			clock -= step;
			if(clock > 0){
				if(is_banker){
					string hint = DatasetText.GetText("Bull_Wait_For_Bet_Player_Other");
					hint = string.Format(hint, StringTool.GetTimeString(clock)); 
					game.GetUIRequest().ShowTableHint(hint, hintPos.button);
				}else{
					string hint = DatasetText.GetText("Bull_Wait_For_Bet_Player");
					hint = string.Format(hint, StringTool.GetTimeString(clock));
					game.GetUIRequest().ShowTableHint(hint, hintPos.button);
				}
			}else{
				// Once the clock passes zero, the bet area is disabled on every following frame.
				game.GetUIRequest().BetAreaEnable(false);
			}
            if (click_num >= 1) {
                click_time_now += step;
                if (click_time_now > click_time) {
                    click_time_now = 0;
                    click_now = 0;
                }
            }
		}

		internal void SetClock(float clock) {
			this.clock = clock;
            click_now = 0;
            click_time_now = 0;
        }

        //服务器请求方法
		internal void ResponseRoom(int[] p1, int max_bet_precent) {
			// Chip index 4 is the default pick; the next UpdateButton lowers it to the highest
			// enabled chip.
			select_tap = 4;
			bet_chips = p1;
			this.max_bet_precent = max_bet_precent;
			game.GetUIRequest().ShowBet(GetBetString(bet_chips), OnBetSelect);
		}

        internal void ResponseBetBaccarat(UserID id, Poker.Variety varity, int bet, BaccaratBetType type) {
            if (dic[varity].ContainsKey(id)) {
                dic[varity][id] += bet;
            } else {
                dic[varity].Add(id, bet);
            }
            UpdateButton();

            // Totals are captured after the bet is added and handed to OnBetOver, so the
            // animation's end shows amounts that include this bet.
            int player_index = table.GetFlowIndex(id);
            int bet_player_pre = GetPlayerBet(varity);
            int bet_varity_pre = GetVarityBetTotal(varity);
            game.GetUIRequest().BaccaratBetFlow(player_index, GetFlowCount2(bet, type), varity,
                new Callback(OnBetOver, varity, bet_player_pre, bet_varity_pre));
		}

		/// <summary>
		/// For type 0, counts how many chips are at or below the bet, e.g. chips [100, 500, 1000]
		/// with a bet of 700 give 2; other types give 1.
		/// </summary>
		private int GetFlowCount1(int bet, BaccaratBetType type) {
            if (type == 0) {
                for (int i = bet_chips.Length - 1; i >= 0; i--) {
                    if (bet >= bet_chips[i]) {
                        return i + 1;
                    }
                }
                return 1;
			}
			return 1;
		}

        private CoinFlowType GetFlowCount2(int bet, BaccaratBetType type) {
            // Chooses the flow type by the index of the chip that equals the bet exactly, e.g.
            // chips [100, 500, 1000] with a bet of 500 give index 1. No match falls back to Bet1.
            for (int i = bet_chips.Length - 1; i >= 0; i--) {
                if (bet == bet_chips[i]) {
                    return (CoinFlowType)i;
                }
            }
            return CoinFlowType.Bet1;
        }

		private void OnBetOver(object[] objs) {
			Poker.Variety varity = (Poker.Variety)objs[0];
			int bet_player_pre = GetPlayerBet(varity);
			int bet_varity_pre = GetVarityBetTotal(varity);
			int bet_player_pre_rl = (int)objs[1];
			int bet_varity_pre_rl = (int)objs[2];

			// Shows the larger of the totals captured at bet time and the current ones, so bets
			// that arrive during the animation are not hidden.
			if (bet_player_pre_rl < bet_player_pre) {
				bet_player_pre_rl = bet_player_pre;
			}
			if (bet_varity_pre_rl < bet_varity_pre) {
				bet_varity_pre_rl = bet_varity_pre;
			}
            game.GetUIRequest().BaccaratBetCoin(varity, bet_player_pre_rl, bet_varity_pre_rl);
		}

		public int GetVarityBetTotal(Poker.Variety varity) {
			int total = 0;
			Dictionary<UserID, int> bet_var = dic[varity];
			foreach (KeyValuePair<UserID, int> bet_item in bet_var) {
				total += bet_item.Value;
			}
			return total;
		}

		internal void SetBanker(bool p) {
			is_banker = p;
			UpdateButton();
		}

		internal void CoinChangeUpdateButton() {
			if (select_tap < 0) {
				select_tap = select_zancun;
			}
			UpdateButton();
		}

		internal bool IsBanker() {
			return is_banker;
		}

		public void SyncDic(Poker.Variety var, int all, int me) {
			// Replaces an area's table with two entries: UserID -1 holds everyone else's total and
			// the local player holds their own. For example, all 5000 and me 1200 give 3800 and
			// 1200.
			Dictionary<UserID, int> bVar = new Dictionary<UserID, int>();
			bVar.Add(new UserID(-1), all - me);
			bVar.Add(table.GetPlayerID(), me);
			dic[var] = bVar;
		}
	}
}
