using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 充值前查询结果; the order is read only when the server accepts.
    /// </summary>
    public class PayloadPayPrepareResult : com.brabenor.tool.ISerializableJson
    {
        public bool result;
        public string order_id;
        public string extra_param;

        public void Deserialize(Dictionary<string, object> dic)
        {
            result = (bool)dic["result"];
            if (result)
            {
                order_id = (string)dic["order_id"];
                extra_param = (string)dic["extra_param"];
            }
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
