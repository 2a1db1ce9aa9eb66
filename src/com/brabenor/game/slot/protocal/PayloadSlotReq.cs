/*
 * Builds the spin request sent to the server, carrying the selected bet index under the key "mul".
 */
using System.Collections.Generic;
using com.brabenor.tool;

namespace com.brabenor.game.slot.protocal
{
    public class PayloadSlotReq : ISerializableJson
    {
        public int mul;
        public PayloadSlotReq(int mul)
        {
            this.mul = mul;
        }

        #region ISerializableJson 成员

        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            // The key string must match what the server expects.
            dic.Add("mul", mul);
            return dic;
        }

        public void Deserialize(Dictionary<string, object> dic)
        {
        }

        #endregion
    }
}
