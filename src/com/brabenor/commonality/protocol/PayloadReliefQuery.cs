using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 破产救济查询: claimed 今日是否已领, watermark 领取的金币线
    /// </summary>
    public class PayloadReliefQuery : com.brabenor.tool.ISerializableJson
    {
        public bool result;
        public bool claimed;
        public int watermark;

        public void Deserialize(Dictionary<string, object> dic)
        {
            result = (bool)dic["result"];
            claimed = (bool)dic["claimed"];
            watermark = (int)dic["watermark"];
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}
