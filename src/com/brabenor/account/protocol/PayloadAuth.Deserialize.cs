using System.Collections.Generic;

namespace com.brabenor.account.protocol
{
    public partial class PayloadAuth
    {
        public void Deserialize(Dictionary<string, object> dic)
        {
            this.username = (string)dic["username"];
            this.password = (string)dic["password"];
            this.game = (string)dic["game"];
        }
    }
}
