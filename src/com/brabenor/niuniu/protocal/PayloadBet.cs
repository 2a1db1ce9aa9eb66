/*
 * Carries one bet as an area index and an amount, and converts it to and from a dictionary keyed
 * bet_at and bet. Deserialize unboxes each value straight to int, so a missing key or a value
 * boxed as another numeric type throws.
 */
using System.Collections.Generic;

using com.brabenor.tool;
namespace com.brabenor.niuniu.protocal {
	public class PayloadBet : ISerializableJson {
		/// <summary>
		/// 下注注区域
		/// </summary>
		public int bet_at;

		/// <summary>
		/// 下注值
		/// </summary>
		public int bet;

		public PayloadBet() {
		}
		public PayloadBet(int bet_at, int bet) {
			this.bet_at = bet_at;
			this.bet = bet;
		}

		public Dictionary<string, object> Serialize() {
			Dictionary<string, object> di = new Dictionary<string, object>();
			di.Add("bet_at", bet_at);
			di.Add("bet", bet);
			return di;
		}

		public void Deserialize(Dictionary<string, object> dic) {
			bet_at = (int)dic["bet_at"];
			bet = (int)dic["bet"];
		}

	}
}
