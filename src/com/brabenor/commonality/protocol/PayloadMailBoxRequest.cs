using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 取一页邮件: size 封, 从第 offset 封起
    /// </summary>
    public class PayloadMailBoxRequest : com.brabenor.tool.ISerializableJson
    {
        int offset;
        int size;

        public PayloadMailBoxRequest(int offset, int size)
        {
            this.offset = offset;
            this.size = size;
        }

        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("offset", offset);
            dic.Add("size", size);
            return dic;
        }

        public void Deserialize(Dictionary<string, object> dic)
        {
            throw new NotSupportedException();
        }
    }
}
