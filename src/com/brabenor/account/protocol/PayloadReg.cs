/*
 * Registration request body of username, password and agent. Serialize puts the three values into
 * a new dictionary under those key names.
 */
using System.Collections.Generic;
using com.brabenor.tool;
using com.brabenor.account;

namespace com.brabenor.account.protocol
{
    public partial class PayloadReg : ISerializableJson
    {
        string username, password, agent;

        public PayloadReg(string username, string password,string agent)
        {
            this.username = username;
            this.password = password;
            this.agent = agent;
        }

        /// <summary>
        /// Null fields are kept as null entries rather than left out.
        /// </summary>
        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("username", username);
            dic.Add("password", password);
            dic.Add("agent", agent);
            return dic;
        }
    }
}
