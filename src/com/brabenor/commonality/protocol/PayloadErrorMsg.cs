using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 修改资料的结果; no err_msg means success.
    /// </summary>
    public class PayloadErrorMsg : com.brabenor.tool.ISerializableJson
    {
        public string err_msg;

        public void Deserialize(Dictionary<string, object> dic)
        {
            if (dic.ContainsKey("err_msg"))
            {
                err_msg = (string)dic["err_msg"];
            }
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
