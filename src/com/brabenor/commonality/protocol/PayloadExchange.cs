using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 兑换商品
    /// </summary>
    public class PayloadExchange : com.brabenor.tool.ISerializableJson
    {
        string id;

        public PayloadExchange(string id)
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
