/*
 * Maps an exercise payload to and from dictionaries. Serialize writes the agent and client version
 * under the keys agent_id and ClientVersion, and Deserialize reads back only show.
 */
using com.brabenor.tool;
using System;
using System.Collections.Generic;

namespace com.brabenor.fish.protocol
{
    [Serializable]
    class PayloadExercise : ISerializableJson
    {
        public string agent;
        public string client_version;
        public int show;
        public void Deserialize(Dictionary<string, object> dic)
        {
            // This is an unbox, so the stored value must be a boxed int. A missing key throws
            // KeyNotFoundException.
            this.show = (int)dic["show"];
        }

        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("agent_id",agent);
            dic.Add("ClientVersion", client_version);
            return dic;
        }
    }
}
