using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 只带成功与否的结果
    /// </summary>
    public class PayloadResult : com.brabenor.tool.ISerializableJson
    {
        public bool result;

        public void Deserialize(Dictionary<string, object> dic)
        {
            result = (bool)dic["result"];
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
