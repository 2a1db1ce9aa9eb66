using System.Collections.Generic;

namespace com.brabenor.account.protocol
{
    public partial class PayloadModifyInfo
    {
        /// <summary>
        /// Reads the same keys Serialize writes, including "avater " with its trailing space.
        /// </summary>
        public void Deserialize(Dictionary<string, object> dic)
        {
            this.nickname = (string)dic["nickname"];
            this.avater = (string)dic["avater "];
        }
    }
}
