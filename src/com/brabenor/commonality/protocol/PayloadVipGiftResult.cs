/*******
* 伪文件：Payload_VipGiftResult.cs
*******/

using System;
using System.Collections.Generic;
namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 领取Vip礼物结果
    /// </summary>
    [System.Serializable]
    public class PayloadVipGiftResult : com.brabenor.tool.ISerializableJson
    {
        public bool result;
        public PayloadUserMoney user_money;
        public List<object> states;
        public PayloadVipGiftResult()
        {
        }

        
        /// <summary>
        /// user_money is read only on success, but "states" is read in every case, so it must be
        /// present even in a failed response.
        /// </summary>
        public void Deserialize(Dictionary<string, object> dic)
        {
            result = (bool)dic["result"];
            if (result)
            {
                user_money = com.brabenor.tool.JsonConvert.Deserialize<PayloadUserMoney>(dic["user_money"] as Dictionary<string,object>);
            }
            // Stores the server's list object itself with no element conversion. The cast throws
            // if "states" is not a List<object>.
            states = (List<object>)dic["states"];
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
