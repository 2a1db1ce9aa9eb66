/*
 * Drives the result phase after betting. SetResult supplies a BaccaratResult before the state is
 * entered. OnStateEnter writes the player's coin and gathers the suits flagged won. It goes
 * straight to Rest when the player placed no bet and is not banker; otherwise it shows the result
 * panel for Duration_Result seconds before Rest. Coin and banker totals are pushed to the UI in
 * both cases, and OnStateLeave hides the panel and drops the result, so a new one must be set
 * before the next entry.
 */
using System.Collections.Generic;
using UnityEngine;
using com.brabenor.niuniu.common;
using com.brabenor.niuniu.protocal;



namespace com.brabenor.niuniu.common.bullstate {
    public class StateBaccaratResult : StateBase {
        private const float Duration_Result = 5;                //结算消息 状态持续时间

        private State state;
		private StateBaccaratBet state_bet;//下注阶段

        private float clock;                //信息消逝的状态
        private float clock_rest;
        BaccaratResult result;

        public StateBaccaratResult(IBullState game,StateBaccaratBet bet, IBullTable table) : base(game, table) {
			state_bet = bet;
        }

        public override void OnStateEnter() {
            this.state = State.Start;
            if(result != null)
                table.GetPlayer().SetCoin(result.user_coin);
            Dictionary<Poker.Variety, VarityResult> vars = result.varity_result;
            List<Poker.Variety> win = new List<Poker.Variety>();
            foreach (var item in vars) {
                if (item.Value.win) {
                    win.Add(item.Key);
                }
            }
            CheckResultInfo( win );
        }

        /// <summary>
        /// 直接进入休息循环
        /// </summary>
        private void Rest() {
            this.state = State.Rest;
            this.game.GetUIRequest().BaccaratResultHide();
        }

        private void CheckResultInfo( List<Poker.Variety> vars ) {
			int system_bet = state_bet.GetPlayerBetTotal();
            if (system_bet == 0 && !state_bet.IsBanker()) {
                this.Rest();
            } else {
				int win = GetPlayerWin();
                int win_banker = result.GetBankerWin();
                this.UpdateWinResult(vars, win, win_banker);
                this.state = State.Result_Info;
                this.clock = Duration_Result;
            }
            UpdatePlayerCoin();
        }

        private void UpdatePlayerCoin() {
            BullPlayer me = table.GetPlayer();
            me.SetCoin(result.user_coin);
            if (this.table.IsBanker(me.GetID())) {
				// As banker, the shown amount subtracts banker_monney from the coin: coin 1000
				// with banker_monney 400 shows 600.
				this.game.GetUIRequest().BaccaratUserCoin( me.GetCoin() - result.banker_monney);
			} else {
				this.game.GetUIRequest().BaccaratUserCoin( me.GetCoin());
                table.GetSeatIndex(me);
            }
			// The banker entry's coin is replaced with the result's banker money and written back
			// to the table before the UI is updated.
			var dic = table.GetBanker();
			dic.coin = result.banker_monney;
			table.SetBanker(dic);
			this.game.GetUIRequest().BaccaratBanker(dic.name, dic.coin, dic.icon);
        }

        private void UpdateWinResult(List<Poker.Variety> vars , int win , int win_banker) {
            DataNameCoinAvatar[] most_table = result.GetMostPlayer();
			// win is the player's own winloss and win_banker comes from GetBankerWin; the table
			// turns each into a display row.
			DataNameCoinAvatar win_player = table.GetWinPlayer(win);
			DataNameCoinAvatar win_a_banker = table.GetWinBanker(win_banker);
            BullPlayer me = this.table.GetPlayer();
			this.game.GetUIRequest().BaccaratResult(win_player, win_a_banker, most_table);
            // The special display is requested only when no suit won and the player is banker.
            this.game.GetUIRequest().BaccaratResultSpecial(vars.Count == 0 && this.table.IsBanker(me.GetID()));
        }
        /// <summary>
        /// 获取玩家的输赢
        /// </summary>
        /// <returns></returns>
		private int GetPlayerWin() {
            return result.user_winloss;
        }

		public override void OnNewTurn() {
			game.GetUIRequest().ClearFlow();
        }
        public override void OnStateLeave() {
            this.game.GetUIRequest().BaccaratResultHide();
			result = null;
		}

		public override void Update(float step) {
			// clock_rest counts down on every call whatever the state. clock only runs in
			// Result_Info and switches to Rest once it drops below zero, about 300 calls of a 1/60
			// s step starting from 5.
			clock_rest -= step;
			switch (state) {
                case State.Result_Info:
                    clock -= step;
                    if (clock < 0) {
                        Rest();
                    }
					break;
				case State.Rest:
					break;
			}
		}
		internal void SetResult( BaccaratResult result )
		{
            this.result = result;
		}
        /// <summary>
        /// Both sync methods change the stored coin only while a result is held; after OnStateLeave
        /// clears it they do nothing. The stored coin reaches the player when the state is entered.
        /// </summary>
        internal void StateResultSyncAddMoney(int moneyChange)
        {
            if (result == null)
            {
                return;
            }
            result.user_coin += moneyChange;
        }
        internal void StateResultSyncSetMoney(int money)
        {
            if (result == null)
            {
                return;
            }
            result.user_coin = money;
        }

		internal void SetRestTime( float clock_rest ) {
			this.clock_rest = clock_rest;
		}

        private enum State {
            Start,
            Banker_Flow,          //飞庄家
            Table_Flow,           //飞 下注区域
            Pool_Flow,            //飞 奖池
            User_Flow,            //飞 玩家
            Result_Info,        //最大赢家信息
            Rest,               //进入休息时间
        }
	}
}
