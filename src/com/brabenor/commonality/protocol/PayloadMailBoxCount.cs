using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 邮件数
    /// </summary>
    public class PayloadMailBoxCount : com.brabenor.tool.ISerializableJson
    {
        public int count;

        public void Deserialize(Dictionary<string, object> dic)
        {
            count = (int)dic["count"];
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
