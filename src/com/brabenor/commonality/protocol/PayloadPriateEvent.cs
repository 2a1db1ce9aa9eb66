/*******
* 伪文件：Payload_Pirate.cs
*******/

using System;
using System.Collections.Generic;
namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 触发海盗开始信息
    /// </summary>
    public class PayloadPriateEvent : com.brabenor.tool.ISerializableJson
    {
        /// <summary>
        /// Holds 1 for "pirate_begin", 2 for "pirate_end" and 0 for any other text. It keeps its
        /// previous value, 0 on a new instance, when "type" is absent.
        /// </summary>
        public int type;
        public PayloadPriateEvent()
        {
        }

        public void Deserialize(Dictionary<string, object> dic)
        {
            
            if (dic.ContainsKey("type"))
            {
                // as string yields null for a non-string value, and Trim would then throw
                // NullReferenceException.
                string str = dic["type"] as string ;
                // Trim tolerates surrounding whitespace, but the comparison stays case-sensitive.
                if (str.Trim().Equals("pirate_begin"))
                {
                    type = 1;
                }
                else if (str.Trim().Equals("pirate_end"))
                {
                    type = 2;
                }
                else {
                    type = 0;
                }
            }
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
