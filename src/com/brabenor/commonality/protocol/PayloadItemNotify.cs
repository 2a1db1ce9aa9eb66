using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 游戏物品消息; type is sent by name.
    /// </summary>
    public class PayloadItemNotify : com.brabenor.tool.ISerializableJson
    {
        public enum NotifyType
        {
            unlock_avatar,
            speaker,
        }

        public NotifyType type;
        public string param;

        public void Deserialize(Dictionary<string, object> dic)
        {
            type = (NotifyType)Enum.Parse(typeof(NotifyType), (string)dic["type"]);
            param = (string)dic["param"];
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
