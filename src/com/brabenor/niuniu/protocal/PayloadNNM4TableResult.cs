using System;
using System.Collections.Generic;

using com.brabenor.tool;
namespace com.brabenor.niuniu.protocal {
	/// <summary>
	/// One round's result: the five hands, "W"/"L" per suit in S,H,C,D order, each suit's rank and
	/// total win/loss, the player's own result and the top three winners and losers.
	/// </summary>
	public class PayloadNNM4TableResult : ISerializableJson {
		public PayloadCards banker_cards;
		public PayloadCards SPADES_cards;
		public PayloadCards HEARTS_cards;
		public PayloadCards CLUBS_cards;
		public PayloadCards DIAMONDS_cards;
		public string winloss_entry;
		public int SPADES_rank;
		public int HEARTS_rank;
		public int CLUBS_rank;
		public int DIAMONDS_rank;
		public int SPADES_winloss;
		public int HEARTS_winloss;
		public int CLUBS_winloss;
		public int DIAMONDS_winloss;
		public int banker_money;
		public PlayerResult me_result;
		public List<WinResult> win123;
		public List<WinResult> loss123;

		public Dictionary<string, object> Serialize() {
			throw new NotSupportedException();
		}

		public void Deserialize(Dictionary<string, object> dic) {
			banker_cards = Cards(dic, "banker_cards");
			SPADES_cards = Cards(dic, "SPADES_cards");
			HEARTS_cards = Cards(dic, "HEARTS_cards");
			CLUBS_cards = Cards(dic, "CLUBS_cards");
			DIAMONDS_cards = Cards(dic, "DIAMONDS_cards");
			winloss_entry = (string)dic["winloss_entry"];
			SPADES_rank = (int)dic["SPADES_rank"];
			HEARTS_rank = (int)dic["HEARTS_rank"];
			CLUBS_rank = (int)dic["CLUBS_rank"];
			DIAMONDS_rank = (int)dic["DIAMONDS_rank"];
			SPADES_winloss = (int)dic["SPADES_winloss"];
			HEARTS_winloss = (int)dic["HEARTS_winloss"];
			CLUBS_winloss = (int)dic["CLUBS_winloss"];
			DIAMONDS_winloss = (int)dic["DIAMONDS_winloss"];
			banker_money = (int)dic["banker_money"];
			me_result = JsonConvert.Deserialize<PlayerResult>(dic["me_result"] as Dictionary<string, object>);
			win123 = JsonConvert.Deserialize<WinResult>(dic["win123"] as List<object>);
			loss123 = JsonConvert.Deserialize<WinResult>(dic["loss123"] as List<object>);
		}

		private static PayloadCards Cards(Dictionary<string, object> dic, string key) {
			return JsonConvert.Deserialize<PayloadCards>(dic[key] as Dictionary<string, object>);
		}

		/// <summary>
		/// The player's round: new money, total win/loss, and per suit "s,h,c,d".
		/// </summary>
		public class PlayerResult : ISerializableJson {
			public int userid;
			public int money;
			public int winloss;
			public string SHCDwinloss;

			public Dictionary<string, object> Serialize() {
				throw new NotSupportedException();
			}

			public void Deserialize(Dictionary<string, object> dic) {
				userid = (int)dic["userid"];
				money = (int)dic["money"];
				winloss = (int)dic["winloss"];
				SHCDwinloss = (string)dic["SHCDwinloss"];
			}
		}

		public class WinResult : ISerializableJson {
			public string name;
			public int money;
			public string avater;

			public Dictionary<string, object> Serialize() {
				throw new NotSupportedException();
			}

			public void Deserialize(Dictionary<string, object> dic) {
				name = (string)dic["name"];
				money = (int)dic["money"];
				avater = (string)dic["avater"];
			}
		}
	}
}
