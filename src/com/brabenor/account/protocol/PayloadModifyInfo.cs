/*
 * Request body for changing profile info: a nickname and an avatar, which Serialize copies into a
 * new dictionary.
 */
using System.Collections.Generic;
using com.brabenor.tool;

namespace com.brabenor.account.protocol
{
    public partial class PayloadModifyInfo : ISerializableJson
    {
        string nickname, avater;
        string new_password;
        public PayloadModifyInfo(string nickname, string avater)
        {
            this.nickname = nickname;
            this.avater = avater;
        }

        /// <summary>
        /// Returns a new dictionary on every call, so later changes to it do not affect this
        /// object.
        /// </summary>
        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("nickname", nickname);
            dic.Add("avater ", avater);
            return dic;
        }
    }
}
