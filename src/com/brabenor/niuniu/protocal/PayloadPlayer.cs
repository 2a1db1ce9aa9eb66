using System;
using System.Collections.Generic;

using com.brabenor.tool;
namespace com.brabenor.niuniu.protocal {
	/// <summary>
	/// A seated player with money, seat, playing flag (1 = playing), bet multiple and hand.
	/// hands is optional.
	/// </summary>
	public class PayloadPlayer : ISerializableJson {
		public int userid;
		public string name;
		public string avater;
		public int level;
		public int money;
		public int playing;
		public int sit;
		public int rmb;
		public int coupon;
		public int mul;
		public PayloadCards hands;
		public int voteMul;
		public bool thinkReady;
		public bool vip;

		public Dictionary<string, object> Serialize() {
			throw new NotSupportedException();
		}

		public void Deserialize(Dictionary<string, object> dic) {
			userid = (int)dic["userid"];
			name = (string)dic["name"];
			avater = (string)dic["avater"];
			level = (int)dic["level"];
			money = (int)dic["money"];
			playing = (int)dic["playing"];
			sit = (int)dic["sit"];
			rmb = (int)dic["rmb"];
			coupon = (int)dic["coupon"];
			mul = (int)dic["mul"];
			if (dic.ContainsKey("hands")) {
				hands = JsonConvert.Deserialize<PayloadCards>(dic["hands"] as Dictionary<string, object>);
			}
			voteMul = (int)dic["voteMul"];
			thinkReady = (bool)dic["thinkReady"];
			vip = (bool)dic["vip"];
		}
	}
}
