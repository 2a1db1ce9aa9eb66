using System;
using System.Collections.Generic;

using com.brabenor.tool;
namespace com.brabenor.niuniu.protocal {
	/// <summary>
	/// The hands dealt to each player: [{userid, cards:{cards:[...]}}].
	/// </summary>
	public class PayloadPlayerCards : ISerializableJson {
		public List<PlayerCards> player_cards;

		public Dictionary<string, object> Serialize() {
			throw new NotSupportedException();
		}

		public void Deserialize(Dictionary<string, object> dic) {
			player_cards = JsonConvert.Deserialize<PlayerCards>(dic["player_cards"] as List<object>);
		}

		public class PlayerCards : ISerializableJson {
			public int userid;
			public PayloadCards cards;

			public Dictionary<string, object> Serialize() {
				throw new NotSupportedException();
			}

			public void Deserialize(Dictionary<string, object> dic) {
				userid = (int)dic["userid"];
				cards = JsonConvert.Deserialize<PayloadCards>(dic["cards"] as Dictionary<string, object>);
			}
		}
	}
}
