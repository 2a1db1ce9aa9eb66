using System;
using System.Collections.Generic;

using com.brabenor.tool;
namespace com.brabenor.niuniu.protocal {
	/// <summary>
	/// Table snapshot on entering: chips, limits, state (100/200/300) with its time in ms, the
	/// total bets on each suit, the player and the banker.
	/// </summary>
	public class PayloadNNM4TableInfo : ISerializableJson {
		public string param;
		public int least;
		public int bet;
		public string tableid;
		public int bet_vip;
		public int state;
		public int timestamp;
		public int SPADES_bets;
		public int HEARTS_bets;
		public int CLUBS_bets;
		public int DIAMONDS_bets;
		public PayloadNNM4Player me;
		public PayloadNNM4Player banker;

		public Dictionary<string, object> Serialize() {
			throw new NotSupportedException();
		}

		public void Deserialize(Dictionary<string, object> dic) {
			param = (string)dic["param"];
			least = (int)dic["least"];
			bet = (int)dic["bet"];
			tableid = (string)dic["tableid"];
			bet_vip = (int)dic["bet_vip"];
			state = (int)dic["state"];
			timestamp = (int)dic["timestamp"];
			SPADES_bets = (int)dic["SPADES_bets"];
			HEARTS_bets = (int)dic["HEARTS_bets"];
			CLUBS_bets = (int)dic["CLUBS_bets"];
			DIAMONDS_bets = (int)dic["DIAMONDS_bets"];
			me = JsonConvert.Deserialize<PayloadNNM4Player>(dic["me"] as Dictionary<string, object>);
			banker = JsonConvert.Deserialize<PayloadNNM4Player>(dic["banker"] as Dictionary<string, object>);
		}
	}
}
