using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 购买 item 历史记录
    /// </summary>
    public class PayloadMallItemBuyHistory : com.brabenor.tool.ISerializableJson
    {
        public class BuyHistory : com.brabenor.tool.ISerializableJson
        {
            public string order_id;
            public string name;
            public string buy_at;
            public string state;

            public void Deserialize(Dictionary<string, object> dic)
            {
                order_id = (string)dic["order_id"];
                name = (string)dic["name"];
                buy_at = (string)dic["buy_at"];
                state = (string)dic["state"];
            }

            public Dictionary<string, object> Serialize()
            {
                throw new NotSupportedException();
            }
        }

        public List<BuyHistory> history;

        public void Deserialize(Dictionary<string, object> dic)
        {
            history = com.brabenor.tool.JsonConvert.Deserialize<BuyHistory>(dic["history"] as List<object>);
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
