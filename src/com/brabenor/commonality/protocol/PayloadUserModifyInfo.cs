using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 修改玩家属性: either the password alone or the profile; only the given keys are sent.
    /// </summary>
    public class PayloadUserModifyInfo : com.brabenor.tool.ISerializableJson
    {
        string password;
        string nickname;
        string avatar;
        int sex;
        string mobile;

        public PayloadUserModifyInfo(string password)
        {
            this.password = password;
        }

        public PayloadUserModifyInfo(string nickname, string avatar, int sex, string mobile)
        {
            this.nickname = nickname;
            this.avatar = avatar;
            this.sex = sex;
            this.mobile = mobile;
        }

        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            if (password != null)
            {
                dic.Add("password", password);
            }
            else
            {
                dic.Add("nickname", nickname);
                dic.Add("avatar", avatar);
                dic.Add("sex", sex);
                dic.Add("mobile", mobile);
            }
            return dic;
        }

        public void Deserialize(Dictionary<string, object> dic)
        {
            throw new NotSupportedException();
        }
    }
}
