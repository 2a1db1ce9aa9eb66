using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 充值前请求: 平台生成的 pay_str, pay_ex 随单发给服务器
    /// </summary>
    public class PayloadPayPrepare : com.brabenor.tool.ISerializableJson
    {
        string item_id;
        string pay_str;
        string pay_ex;
        string cps;

        public PayloadPayPrepare(string item_id, string pay_str, string pay_ex, string cps)
        {
            this.item_id = item_id;
            this.pay_str = pay_str;
            this.pay_ex = pay_ex;
            this.cps = cps;
        }

        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("item_id", item_id);
            dic.Add("pay_str", pay_str);
            dic.Add("pay_ex", pay_ex);
            dic.Add("cps", cps);
            return dic;
        }

        public void Deserialize(Dictionary<string, object> dic)
        {
            throw new NotSupportedException();
        }
    }
}
