using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 商品列表的分类
    /// </summary>
    public class PayloadCategory : com.brabenor.tool.ISerializableJson
    {
        int category;

        public PayloadCategory(int category)
        {
            this.category = category;
        }

        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("category", category);
            return dic;
        }

        public void Deserialize(Dictionary<string, object> dic)
        {
            throw new NotSupportedException();
        }
    }
}
