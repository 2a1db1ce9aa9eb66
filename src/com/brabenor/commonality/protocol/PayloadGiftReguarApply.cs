using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 定时送领取结果: the new balance and the next timed gift, read on success.
    /// </summary>
    public class PayloadGiftReguarApply : com.brabenor.tool.ISerializableJson
    {
        public bool result;
        public PayloadUserMoney user_money;
        public PayloadGiftReguarInfo reguar_info;

        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("result", result);
            if (result)
            {
                dic.Add("user_money", user_money.Serialize());
                dic.Add("reguar_info", reguar_info.Serialize());
            }
            return dic;
        }

        public void Deserialize(Dictionary<string, object> dic)
        {
            result = (bool)dic["result"];
            if (result)
            {
                user_money = com.brabenor.tool.JsonConvert.Deserialize<PayloadUserMoney>(dic["user_money"] as Dictionary<string, object>);
                reguar_info = com.brabenor.tool.JsonConvert.Deserialize<PayloadGiftReguarInfo>(dic["reguar_info"] as Dictionary<string, object>);
            }
        }
    }
}
