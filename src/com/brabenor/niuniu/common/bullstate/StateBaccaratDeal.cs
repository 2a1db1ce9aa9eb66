/*
 * Dispatches five card-deal animations half a second apart, playing a sound with each. It moves to
 * the comparison state when a deal completes after the queue has emptied. StartDeal must be called
 * to begin, since the state stays Idle until then.
 */
using System.Collections.Generic;

namespace com.brabenor.niuniu.common.bullstate {
	public class StateBaccaratDeal : StateBase {
		private const float Duration_Deal = 0.5f;

		private StateBaccaratComporision comparison;

		private List<int> list_deal;
		private float clock_deal;
		private State state;

		public StateBaccaratDeal(StateBaccaratComporision comparison, IBullState game, IBullTable table):base(game, table) {
			this.comparison = comparison;
			list_deal = new List<int>();
		}

		public override void OnStateEnter() {
			game.GetUIRequest().BetAreaEnable(false);
		}


		public void StartDeal() {
			state = State.Deal;
			list_deal.Clear();
			list_deal.Add(0);
			list_deal.Add(1);
            list_deal.Add(2);
            list_deal.Add(3);
            list_deal.Add(4);
        }

		public override void Update (float step)
		{
			switch(state){
				case State.Deal:
					clock_deal -= step;
					// clock_deal is not reset by StartDeal, so the first deal goes out on the
					// first frame that drives it below zero.
					if (clock_deal < 0 && list_deal.Count > 0) {
						game.GetUIRequest().PokerDeal(list_deal[0], OnDealOver,0, 1, 2);
						GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "ZJH/poker", false);
						list_deal.RemoveAt(0);
						if(list_deal.Count == 0){
							state = State.Idle;
						}else{
							clock_deal = Duration_Deal;
						}
					}
					break;
				case State.Idle:
					break;
			}
		}

		private void OnDealOver(int obj) {
			// Completions reported while deals remain queued are ignored.
			if (list_deal.Count == 0) {
				game.SetState(comparison);
			}
		}

		public override void OnNewTurn () {
		}

		public override void OnStateLeave () {
		}

		private enum State{
			Idle,
			Deal,
		}
	}
}
