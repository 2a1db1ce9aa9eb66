using System.Collections.Generic;

using com.brabenor.tool;
namespace com.brabenor.niuniu.protocal {
	/// <summary>
	/// A single int under the key p.
	/// </summary>
	public class PayloadInt : ISerializableJson {
		public int p;

		public PayloadInt() {
		}
		public PayloadInt(int p) {
			this.p = p;
		}

		public Dictionary<string, object> Serialize() {
			Dictionary<string, object> di = new Dictionary<string, object>();
			di.Add("p", p);
			return di;
		}

		public void Deserialize(Dictionary<string, object> dic) {
			p = (int)dic["p"];
		}
	}
}
