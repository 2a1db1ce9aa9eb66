using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 个人广播 (喇叭)
    /// </summary>
    public class PayloadUserBroadcast : com.brabenor.tool.ISerializableJson
    {
        string content;

        public PayloadUserBroadcast(string content)
        {
            this.content = content;
        }

        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("content", content);
            return dic;
        }

        public void Deserialize(Dictionary<string, object> dic)
        {
            throw new NotSupportedException();
        }
    }
}
