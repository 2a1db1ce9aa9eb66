using System.Collections.Generic;
using com.brabenor.tool;

namespace com.brabenor.fish.protocal
{
    /// <summary>
    /// A payload that is one string. On the wire the body is the string as a JSON literal
    /// (ToJson, ProtocolEx.ParsePayloadString); as a map it sits under the key p.
    /// </summary>
    public class PayloadString : ISerializableJson
    {
        public string p;

        public PayloadString(string p)
        {
            this.p = p;
        }

        public string ToJson()
        {
            return MiniJSON.Json.Serialize(p);
        }

        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("p", p);
            return dic;
        }

        public void Deserialize(Dictionary<string, object> dic)
        {
            p = (string)dic["p"];
        }
    }
}
