using System.Collections.Generic;

using com.brabenor.tool;
namespace com.brabenor.niuniu.protocal {
	/// <summary>
	/// A single string under the key p; its fields are split by the handler.
	/// </summary>
	public class PayloadStringN : ISerializableJson {
		public string p;

		public PayloadStringN() {
		}
		public PayloadStringN(string p) {
			this.p = p;
		}

		public Dictionary<string, object> Serialize() {
			Dictionary<string, object> di = new Dictionary<string, object>();
			di.Add("p", p);
			return di;
		}

		public void Deserialize(Dictionary<string, object> dic) {
			p = (string)dic["p"];
		}
	}
}
