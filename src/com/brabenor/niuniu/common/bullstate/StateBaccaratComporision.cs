/*
 * Reveals the round's hands one at a time after the deal: the banker's hand at index 0 first, then
 * each area's hand marked win or loss. For each area it also reports the local player's winnings.
 * ResponseResult must supply the result before this state updates. Once every hand is shown, it
 * hands the remaining round time to the result state and switches to it.
 */
using com.brabenor.niuniu.protocal;
namespace com.brabenor.niuniu.common.bullstate {
	public class StateBaccaratComporision : StateBase {
		private const float Duration = 1f;
		private const float Duration_Start = 1f;

		private StateBaccaratResult state_result;
		private int curr_index;
		private float clock;
		private float clock_rest;
		private BaccaratResult result;
		private StateBaccaratBet state_bet;
		private State state;

		private int rateBanker;
		private PokerGroup.Deck deckBanker;

		public StateBaccaratComporision(StateBaccaratResult state_result, StateBaccaratBet state_bet,
			IBullState game, IBullTable table):base(game, table) {
			this.state_result = state_result;
			this.state_bet = state_bet;
		}

		public override void OnNewTurn () {
		}

		public override void OnStateEnter() {
			clock = Duration_Start;
			curr_index = 0;
			state = State.Comporision;
			rateBanker = 0;
			deckBanker = PokerGroup.Deck.None;
		}

		public override void OnStateLeave () {
		}

		public override void Update (float step) {
			clock -= step;
			// clock_rest counts down the whole round time from ResponseResult, independently of
			// the per-hand clock.
			clock_rest -= step;
			switch (state) {
				case State.Comporision:
					deckBanker = result.pokers[0].GetDeck();
					rateBanker = GetRate(deckBanker);
					if (clock < 0) {
						PokerGroup poker = result.pokers[curr_index];
						PorkerResultType result_type = PorkerResultType.banker;
						if (curr_index > 0) {
							// winloss_entry has no banker entry, so hand i reads entry i - 1.
							result_type = result.winloss_entry[curr_index - 1] ? PorkerResultType.win : PorkerResultType.loss;
						}
						game.GetUIRequest().PokerReslut(curr_index, poker, result_type);
						ShowUserWin(curr_index, poker);
						curr_index++;
						// After the last hand, one more Duration passes before the result state
						// takes over.
						if (curr_index >= result.pokers.Length) {
							state = State.End;
							clock = Duration;
						}
						else {
							clock = Duration;
						}
					}
					break;
				case State.End:
					if (clock < 0) {
						state_result.SetRestTime(clock_rest);
						game.SetState(state_result);
					}
					break;
			}
		}

		//显示自己赢钱信息
		private void ShowUserWin(int curr_index, PokerGroup poker) {
			if (curr_index == 0) {
				return;
			}
			Poker.Variety var = BaccaratResult.val_map[curr_index - 1];
			VarityResult vR = result.varity_result[var];
			BullPlayer player = table.GetPlayer();

			int rate1 = GetRate(poker.GetDeck());
			// The payout rate is the higher of the banker's and the area's deck rates, forced to 1
			// if either hand is BaoziSS. For example, banker Shunzi (2) against area Tonghua (3)
			// gives 3.
			int rate = rateBanker > rate1 ? rateBanker : rate1;
            if(poker.GetDeck()== PokerGroup.Deck.BaoziSS || deckBanker == PokerGroup.Deck.BaoziSS) {
                rate = 1;
            }
			//播发庄家
			if (state_bet.IsBanker()) {
				// The banker is shown the negated total of all winnings in that area.
				game.GetUIRequest().BaccaratVarityWin(var, rate, -vR.GetWinsAll());
			}else {
				int win = vR.GetPlayerWin(player.GetID());
				int bet = state_bet.GetPlayerBet(var);
				if (bet != 0) {
					game.GetUIRequest().BaccaratVarityWin(var, rate, win);
				}else {
					game.GetUIRequest().BaccaratVarityNobet(var);
				}
			}
		}

        //注意庄家数据在[0]位置
		private int GetRate(PokerGroup.Deck deck) {
			// Baozi pays 5, down to Shunzi at 2; Duizi, BaoziSS and None all pay 1.
			switch (deck) {
				case PokerGroup.Deck.Baozi:
					return 5;
				case PokerGroup.Deck.TonghuaShun:
					return 4;
				case PokerGroup.Deck.Tonghua:
					return 3;
				case PokerGroup.Deck.Shunzi:
					return 2;
				default:
					return 1;
			}
		}

		public void ResponseResult(BaccaratResult result, float time) {
			this.result = result;
			clock_rest = time;
			state_result.SetResult(result);
		}

		private enum State {
			Comporision,
			End,
		}
	}
}
