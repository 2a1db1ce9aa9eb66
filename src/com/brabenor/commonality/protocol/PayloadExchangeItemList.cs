using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 可兑换商品列表
    /// </summary>
    public class PayloadExchangeItemList : com.brabenor.tool.ISerializableJson
    {
        public class ExchangeItem : com.brabenor.tool.ISerializableJson
        {
            /// <summary>
            /// Bits of flag.
            /// </summary>
            public enum Flag
            {
                Update = 1,
            }

            public string id;
            public string name;
            public string desc;
            public int icon;
            public int price;
            /// <summary>
            /// The currency the price is paid in.
            /// </summary>
            public int price_by;
            public string remark;
            public int rmb;
            public int flag;

            public bool HasFlg(Flag f)
            {
                return (flag & (int)f) != 0;
            }

            public void Deserialize(Dictionary<string, object> dic)
            {
                id = (string)dic["id"];
                name = (string)dic["name"];
                desc = (string)dic["desc"];
                icon = (int)dic["icon"];
                price = (int)dic["price"];
                price_by = (int)dic["price_by"];
                remark = (string)dic["remark"];
                rmb = (int)dic["rmb"];
                flag = (int)dic["flag"];
            }

            public Dictionary<string, object> Serialize()
            {
                throw new NotSupportedException();
            }
        }

        public List<ExchangeItem> items;

        public void Deserialize(Dictionary<string, object> dic)
        {
            items = com.brabenor.tool.JsonConvert.Deserialize<ExchangeItem>(dic["items"] as List<object>);
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
