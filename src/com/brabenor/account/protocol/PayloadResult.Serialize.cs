using System.Collections.Generic;

namespace com.brabenor.account.protocol
{
    public partial class PayloadResult
    {
        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("err_code", err_code);
            dic.Add("err_message", err_message);
            return dic;
        }
    }
}
