using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 商城 item 列表
    /// </summary>
    public class PayloadMallItemList : com.brabenor.tool.ISerializableJson
    {
        public class MallItem : com.brabenor.tool.ISerializableJson
        {
            public string id;
            public string name;
            public int price;

            public void Deserialize(Dictionary<string, object> dic)
            {
                id = (string)dic["id"];
                name = (string)dic["name"];
                price = (int)dic["price"];
            }

            public Dictionary<string, object> Serialize()
            {
                throw new NotSupportedException();
            }
        }

        public List<MallItem> items;

        public void Deserialize(Dictionary<string, object> dic)
        {
            items = com.brabenor.tool.JsonConvert.Deserialize<MallItem>(dic["items"] as List<object>);
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
