using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 破产救济领取结果; user_money is read only on success.
    /// </summary>
    public class PayloadRelief : com.brabenor.tool.ISerializableJson
    {
        public bool result;
        public PayloadUserMoney user_money;

        public void Deserialize(Dictionary<string, object> dic)
        {
            result = (bool)dic["result"];
            if (result)
            {
                user_money = com.brabenor.tool.JsonConvert.Deserialize<PayloadUserMoney>(dic["user_money"] as Dictionary<string, object>);
            }
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
