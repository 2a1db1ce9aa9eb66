using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 充值选项列表
    /// </summary>
    public class PayloadPayItemList : com.brabenor.tool.ISerializableJson
    {
        public class PayItem : com.brabenor.tool.ISerializableJson
        {
            /// <summary>
            /// Bits of flag.
            /// </summary>
            public enum Flag
            {
                Update = 1,
                SMS = 2,
                SoldOut = 4,
                Skip = 8,
            }

            public string id;
            public string name;
            public string desc;
            public int price;
            public int money;
            public int rmb;
            public int coupon;
            public int icon;
            public int flag;
            public string remark;
            /// <summary>
            /// Duration in milliseconds, 0 for items without one.
            /// </summary>
            public long time;

            public bool HasFlg(Flag f)
            {
                return (flag & (int)f) != 0;
            }

            public void Deserialize(Dictionary<string, object> dic)
            {
                id = (string)dic["id"];
                name = (string)dic["name"];
                desc = (string)dic["desc"];
                price = (int)dic["price"];
                money = (int)dic["money"];
                rmb = (int)dic["rmb"];
                coupon = (int)dic["coupon"];
                icon = (int)dic["icon"];
                flag = (int)dic["flag"];
                remark = (string)dic["remark"];
                time = Convert.ToInt64(dic["time"]);
            }

            public Dictionary<string, object> Serialize()
            {
                throw new NotSupportedException();
            }
        }

        public List<PayItem> items;

        public void Deserialize(Dictionary<string, object> dic)
        {
            items = com.brabenor.tool.JsonConvert.Deserialize<PayItem>(dic["items"] as List<object>);
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
