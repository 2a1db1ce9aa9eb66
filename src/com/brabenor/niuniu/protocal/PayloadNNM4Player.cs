using System;
using System.Collections.Generic;

using com.brabenor.tool;
namespace com.brabenor.niuniu.protocal {
	/// <summary>
	/// A player or the banker at the M4 table, with his own bets on the four suits.
	/// </summary>
	public class PayloadNNM4Player : ISerializableJson {
		public int userid;
		public string name;
		public int money;
		public int level;
		public int sit;
		public string avater;
		public int banker_money;
		public int betSPADES;
		public int betHEARTS;
		public int betCLUBS;
		public int betDIAMONDS;

		public Dictionary<string, object> Serialize() {
			throw new NotSupportedException();
		}

		public void Deserialize(Dictionary<string, object> dic) {
			userid = (int)dic["userid"];
			name = (string)dic["name"];
			money = (int)dic["money"];
			level = (int)dic["level"];
			sit = (int)dic["sit"];
			avater = (string)dic["avater"];
			banker_money = (int)dic["banker_money"];
			betSPADES = (int)dic["betSPADES"];
			betHEARTS = (int)dic["betHEARTS"];
			betCLUBS = (int)dic["betCLUBS"];
			betDIAMONDS = (int)dic["betDIAMONDS"];
		}
	}
}
