using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 登陆成功 (LOGIN_OK); the reply carries nothing the client reads.
    /// </summary>
    public class PayloadHandshackResult : com.brabenor.tool.ISerializableJson
    {
        public void Deserialize(Dictionary<string, object> dic)
        {
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
