using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 按邮件状态查询邮件数 (0 = 未读)
    /// </summary>
    public class PayloadMailBoxQuery : com.brabenor.tool.ISerializableJson
    {
        int state;

        public PayloadMailBoxQuery(int state)
        {
            this.state = state;
        }

        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("state", state);
            return dic;
        }

        public void Deserialize(Dictionary<string, object> dic)
        {
            throw new NotSupportedException();
        }
    }
}
