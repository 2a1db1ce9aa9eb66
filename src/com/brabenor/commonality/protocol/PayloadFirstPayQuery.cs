using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 首冲礼包查询: state is a FirstPayState number, content the gift (optional).
    /// </summary>
    public class PayloadFirstPayQuery : com.brabenor.tool.ISerializableJson
    {
        public int state;
        public PayloadUserMoney content;

        public void Deserialize(Dictionary<string, object> dic)
        {
            state = (int)dic["state"];
            if (dic.ContainsKey("content"))
            {
                content = com.brabenor.tool.JsonConvert.Deserialize<PayloadUserMoney>(dic["content"] as Dictionary<string, object>);
            }
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
