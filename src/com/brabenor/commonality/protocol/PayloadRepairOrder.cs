/*******
* 伪文件：Payload_RepairOrder.cs
*******/

using System;
using System.Collections.Generic;
namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 一键修复的结果
    /// </summary>
    [System.Serializable]
    public class PayloadRepairOrder : com.brabenor.tool.ISerializableJson
    {
        /// <summary>
        /// Every other field is filled only when this is true.
        /// </summary>
        public bool result;
        public PayloadUserMoney user_money;
        public int e8_rich;
        /// <summary>
        /// Stored exactly as the server sends it; this string is not parsed here.
        /// </summary>
        public string e8_rich_due;
        public int e8_vip;
        public int e8_vip_money;
        public int e8_vip_to_charge;
        public PayloadRepairOrder()
        {
        }

        /// <summary>
        /// On failure nothing else is read and the remaining fields keep their defaults. On success
        /// user_money and the three e8_vip keys are required. e8_rich and e8_rich_due are optional
        /// and keep their previous values when absent.
        /// </summary>
        public void Deserialize(Dictionary<string, object> dic)
        {
            result = (bool)dic["result"];
            if (result)
            {
                user_money = com.brabenor.tool.JsonConvert.Deserialize<PayloadUserMoney>(dic["user_money"] as Dictionary<string, object>);
                if (dic.ContainsKey("e8_rich"))
                {
                    e8_rich = (int)dic["e8_rich"];
                }
                if (dic.ContainsKey("e8_rich_due"))
                {
                    e8_rich_due = (string)dic["e8_rich_due"];
                }
                e8_vip = (int)dic["e8_vip"];
                e8_vip_money = (int)dic["e8_vip_money"];
                e8_vip_to_charge = (int)dic["e8_vip_to_charge"];
            }
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
