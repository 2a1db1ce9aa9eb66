using System.Collections.Generic;

namespace com.brabenor.account.protocol
{
    public partial class PayloadAuthResult
    {
        /// <summary>
        /// agent_ip and token are written only for err_code 0, as Deserialize reads them.
        /// </summary>
        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("err_code", err_code);
            dic.Add("err_message", err_message);
            if (err_code == 0)
            {
                dic.Add("agent_ip", agent_ip);
                dic.Add("token", token);
            }
            return dic;
        }
    }
}
