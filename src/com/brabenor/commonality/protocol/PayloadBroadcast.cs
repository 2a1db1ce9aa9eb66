using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 游戏广播
    /// </summary>
    public class PayloadBroadcast : com.brabenor.tool.ISerializableJson
    {
        public string content;
        public string param;

        public void Deserialize(Dictionary<string, object> dic)
        {
            content = (string)dic["content"];
            param = (string)dic["param"];
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
