using System.Collections.Generic;

namespace com.brabenor.account.protocol
{
    public partial class PayloadModifyPass
    {
        public void Deserialize(Dictionary<string, object> dic)
        {
            this.username = (string)dic["username"];
            this.password = (string)dic["password"];
            this.new_password = (string)dic["new_password"];
        }
    }
}
