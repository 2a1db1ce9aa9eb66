/*
 * Parses only the error code and message from a reply dictionary. Both keys are required, and a
 * missing key throws.
 */
using System.Collections.Generic;
using com.brabenor.tool;

namespace com.brabenor.account.protocol
{
    public partial class PayloadResult : ISerializableJson
    {
        int err_code;

        string err_message;

        public PayloadResult ()
	    {

	    }

        public void Deserialize(Dictionary<string, object> dic)
        {
            this.err_code = (int)dic["err_code"];
            this.err_message = (string)dic["err_message"];
        }
    }
}
