/*******
* 伪文件：Payload_TradeWeapon.cs
*******/

using System;
using System.Collections.Generic;
namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 交易武器
    /// </summary>
    [System.Serializable]
    public class PayloadTradeWeapon : com.brabenor.tool.ISerializableJson
    {
        
        /// <summary>
        /// 服务成功
        /// </summary>
        public bool result;
        /// <summary>
        /// 战机能量
        /// </summary>
        public int power;
        /// <summary>
        /// 余额
        /// </summary>
        public PayloadUserMoney user_money;
        /// <summary>
        /// 升级所需要的价格
        /// </summary>
        public int price;
        /// <summary>
        /// 构造函数
        /// </summary>
        public PayloadTradeWeapon()
        {
        }

        /// <summary>
        /// result is read first. When it is false, power, user_money and price are left untouched,
        /// which means 0 and null on a new instance. When it is true, all three keys are required.
        /// </summary>
        public void Deserialize(Dictionary<string, object> dic)
        {
            result = (bool)dic["result"];
            if (result)
            {
                power = (int)dic["power"];
                 // The nested "user_money" dictionary is converted by JsonConvert into its own
                 // payload type.
                 user_money = com.brabenor.tool.JsonConvert.Deserialize<PayloadUserMoney>(dic["user_money"] as Dictionary<string, object>);
                price = (int)dic["price"];
            }
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
