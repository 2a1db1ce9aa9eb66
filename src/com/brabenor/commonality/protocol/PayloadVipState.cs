/*******
* 伪文件：Payload_VipState.cs
*******/

using System;
using System.Collections.Generic;
namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// VIP信息返回
    /// </summary>
    [System.Serializable]
    public class PayloadVipState : com.brabenor.tool.ISerializableJson
    {
        /// <summary>
        /// One VIP level entry, returned inside the state's list. gifts is kept as the raw list.
        /// </summary>
        public class PayloadVipList :com.brabenor.tool.ISerializableJson
        {
            public int level; 
            public string desc;
            public List<object> gifts;
            public PayloadVipList(){
            }

            public void Deserialize(Dictionary<string, object> dic)
            {
                // level, desc and gifts are all required, and each cast throws if the value has a
                // different type.
                level=(int)dic["level"];
                desc = (string)dic["desc"];
                gifts = (List<object>)dic["gifts"];
            }

            public Dictionary<string, object> Serialize()
            {
                throw new NotSupportedException();
            }
        }

        public int level;
        public int to_charge;
        public int money;
        /// <summary>
        /// 构造函数
        /// </summary>
        public PayloadVipState()
        {
        }

      

        /// <summary>
        /// level, to_charge, money and list are all required. "list" is handed to JsonConvert as a
        /// List&lt;object&gt;; "as" yields null if the value is a different type.
        /// </summary>
        public void Deserialize(Dictionary<string, object> dic)
        {
            level = (int)dic["level"];
            to_charge = (int)dic["to_charge"];
            money = (int)dic["money"];
            list =  com.brabenor.tool.JsonConvert.Deserialize<PayloadVipList>(dic["list"] as List<object>);
        }
        /// <summary>
        /// Request to claim the gift of one VIP level. Serialize sends {"level": level}, and
        /// Deserialize reads the same key back.
        /// </summary>
        public class VipGiftReq : com.brabenor.tool.ISerializableJson
        {
            public int level;
            public VipGiftReq(int level)
            {
                this.level = level;
            }
            public Dictionary<string, object> Serialize()
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("level", level);
                return dic;
            }

            public void Deserialize(Dictionary<string, object> dic)
            {
                level = (int)dic["level"];
            }
        }
        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }

     /// <summary>
     /// Filled only by Deserialize, with one PayloadVipList per element of "list".
     /// </summary>
     public   List<PayloadVipList> list;
    }
}
