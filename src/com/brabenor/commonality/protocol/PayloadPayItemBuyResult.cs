using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 充值/兑换结果. On success the balance is required; the VIP and noble fields come only
    /// with purchases that change them.
    /// </summary>
    public class PayloadPayItemBuyResult : com.brabenor.tool.ISerializableJson
    {
        public bool result;
        public PayloadUserMoney user_money;
        public int e8_rich;
        public string e8_rich_due;
        public int e8_vip;
        public int e8_vip_money;
        public int e8_vip_to_charge;

        public void Deserialize(Dictionary<string, object> dic)
        {
            result = (bool)dic["result"];
            if (result)
            {
                user_money = com.brabenor.tool.JsonConvert.Deserialize<PayloadUserMoney>(dic["user_money"] as Dictionary<string, object>);
                if (dic.ContainsKey("e8_rich"))
                {
                    e8_rich = (int)dic["e8_rich"];
                    e8_rich_due = (string)dic["e8_rich_due"];
                }
                if (dic.ContainsKey("e8_vip"))
                {
                    e8_vip = (int)dic["e8_vip"];
                    e8_vip_money = (int)dic["e8_vip_money"];
                    e8_vip_to_charge = (int)dic["e8_vip_to_charge"];
                }
            }
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
