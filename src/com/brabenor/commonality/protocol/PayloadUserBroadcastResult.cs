using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 个人广播结果: the speaker count left on success, an optional message on failure.
    /// </summary>
    public class PayloadUserBroadcastResult : com.brabenor.tool.ISerializableJson
    {
        public bool result;
        public string err_msg;
        public int speakers;

        public void Deserialize(Dictionary<string, object> dic)
        {
            result = (bool)dic["result"];
            if (result)
            {
                speakers = (int)dic["speakers"];
            }
            else if (dic.ContainsKey("err_msg"))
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
