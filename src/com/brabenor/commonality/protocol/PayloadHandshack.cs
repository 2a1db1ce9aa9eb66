using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 握手请求
    /// </summary>
    public class PayloadHandshack : com.brabenor.tool.ISerializableJson
    {
        string token;
        string ProcotolVersion;
        string ClientVersion;
        string agent;

        public PayloadHandshack(string token, string ProcotolVersion, string ClientVersion, string agent)
        {
            this.token = token;
            this.ProcotolVersion = ProcotolVersion;
            this.ClientVersion = ClientVersion;
            this.agent = agent;
        }

        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("token", token);
            dic.Add("ProcotolVersion", ProcotolVersion);
            dic.Add("ClientVersion", ClientVersion);
            dic.Add("agent", agent);
            return dic;
        }

        public void Deserialize(Dictionary<string, object> dic)
        {
            throw new NotSupportedException();
        }
    }
}
