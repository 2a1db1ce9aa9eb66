using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 金币同步
    /// </summary>
    public class PayloadSyncMoney : com.brabenor.tool.ISerializableJson
    {
        public PayloadUserMoney user_money;

        public void Deserialize(Dictionary<string, object> dic)
        {
            user_money = com.brabenor.tool.JsonConvert.Deserialize<PayloadUserMoney>(dic["user_money"] as Dictionary<string, object>);
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
