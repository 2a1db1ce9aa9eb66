/*
 * Parses an authentication reply. err_code and err_message are always read, while agent_ip and
 * token are read only when err_code is 0 and otherwise keep their previous values.
 */
using System.Collections.Generic;
using com.brabenor.tool;

namespace com.brabenor.account.protocol
{
    public partial class PayloadAuthResult:ISerializableJson
    {
       public int err_code;

       public string err_message;

       public string agent_ip;

       public string token;

       public PayloadAuthResult ( )
	    {

	    }

        public void Deserialize(Dictionary<string, object> dic)
        {
            // Each key read must be present, or the indexer throws, and each value must be boxed
            // as exactly int or string for the casts to succeed.
            this.err_code = (int) dic["err_code"];
            this.err_message = (string)dic["err_message"];
            if (this.err_code == 0)
            {
                this.agent_ip = (string)dic["agent_ip"];
                this.token = (string)dic["token"];
            }
        }
    }
}
