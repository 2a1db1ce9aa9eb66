using System;
using System.Collections.Generic;

using com.brabenor.tool;
namespace com.brabenor.niuniu.protocal {
	/// <summary>
	/// One hand on the wire: {"cards":[{s,r},...]}.
	/// </summary>
	public class PayloadCards : ISerializableJson {
		public List<PayloadCard> cards;

		public Dictionary<string, object> Serialize() {
			throw new NotSupportedException();
		}

		public void Deserialize(Dictionary<string, object> dic) {
			cards = JsonConvert.Deserialize<PayloadCard>(dic["cards"] as List<object>);
		}
	}
}
