using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 充值结果上报: 平台支付成功与否和凭据
    /// </summary>
    public class PayloadPayItemBuy : com.brabenor.tool.ISerializableJson
    {
        string order_id;
        bool result;
        string pay_str;
        string receipt;

        public PayloadPayItemBuy(string order_id, bool result, string pay_str, string receipt)
        {
            this.order_id = order_id;
            this.result = result;
            this.pay_str = pay_str;
            this.receipt = receipt;
        }

        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("order_id", order_id);
            dic.Add("result", result);
            dic.Add("pay_str", pay_str);
            dic.Add("receipt", receipt);
            return dic;
        }

        public void Deserialize(Dictionary<string, object> dic)
        {
            throw new NotSupportedException();
        }
    }
}
