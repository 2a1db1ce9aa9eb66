/*
 * Holds a begin-info message: an expense int and a list of players, each with a user id and a
 * playing flag. Deserialize unboxes values directly, so a missing key throws and a value boxed as
 * another type fails the cast. playersArr is read with as List<object>, so a value of any other
 * type is passed to JsonConvert as null.
 */
using System.Collections.Generic;

using com.brabenor.tool;
namespace com.brabenor.niuniu.protocal {
	public class PayloadBeginInfo : ISerializableJson {
		public int expense;

		public List<PayloadBeginInfo_Player> playersArr;



		public Dictionary<string, object> Serialize() {
			return null;
		}

		public void Deserialize(Dictionary<string, object> dic) {
			expense = (int)dic["expense"];
			playersArr = JsonConvert.Deserialize<PayloadBeginInfo_Player>(dic["playersArr"] as List<object>);
		}

		/// <summary>
		/// Serialize writes the same two keys that Deserialize reads, so a player round-trips
		/// through the dictionary.
		/// </summary>
		public class PayloadBeginInfo_Player : ISerializableJson {
			public int userid;
			public bool playing;
			public Dictionary<string, object> Serialize() {
				Dictionary<string, object> di = new Dictionary<string, object>();
				di.Add("userid", userid);
				di.Add("playing", playing);
				return di;
			}

			public void Deserialize(Dictionary<string, object> dic) {
				userid = (int)dic["userid"];
				playing = (bool)dic["playing"];
			}


		}
	}
}
