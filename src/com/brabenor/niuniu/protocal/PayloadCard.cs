/*
 * Stores a card as two ints, s and r. Serialize writes them under keys s and r, and Deserialize
 * reads them back by direct int unboxing, so it throws if either key is missing.
 */
using System.Collections.Generic;


using com.brabenor.tool;
namespace com.brabenor.niuniu.protocal {
	public class PayloadCard : ISerializableJson {
		/// <summary>
		/// 花色
		/// </summary>
		public int s;

		/// <summary>
		/// 值
		/// </summary>
		public int r;


		public PayloadCard() {

		}
		public PayloadCard(int s, int r) {
			this.s = s;
			this.r = r;
		}

		public Dictionary<string, object> Serialize() {
			Dictionary<string, object> di = new Dictionary<string, object>();
			di.Add("s", s);
			di.Add("r", r);
			return di;
		}

		public void Deserialize(Dictionary<string, object> dic) {
			s = (int)dic["s"];
			r = (int)dic["r"];
		}
	}
}
