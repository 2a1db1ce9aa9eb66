/*
 * Request body for a password change. It carries the username, the current password and the new
 * password, which Serialize copies into a new dictionary under keys of the same names.
 */
using System.Collections.Generic;
using com.brabenor.tool;

namespace com.brabenor.account.protocol
{
    public partial class PayloadModifyPass : ISerializableJson
    {
        string username, password;
        string new_password;
        public PayloadModifyPass(string username, string password,string new_password)
        {
            this.username = username;
            this.password = password;
            this.new_password = new_password;
        }

        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("username", username);
            dic.Add("password", password);
            dic.Add("new_password", new_password);
            return dic;
        }
    }
}
