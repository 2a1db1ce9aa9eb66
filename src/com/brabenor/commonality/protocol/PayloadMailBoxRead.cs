using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 邮件签收
    /// </summary>
    public class PayloadMailBoxRead : com.brabenor.tool.ISerializableJson
    {
        int id;

        public PayloadMailBoxRead(int id)
        {
            this.id = id;
        }

        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("id", id);
            return dic;
        }

        public void Deserialize(Dictionary<string, object> dic)
        {
            throw new NotSupportedException();
        }
    }
}
