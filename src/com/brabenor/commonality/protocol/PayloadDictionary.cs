/*******
* 伪文件：Payload_Dictionary.cs
*******/

using System;
using System.Collections.Generic;
namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 保存Dictionary
    /// </summary>
    [System.Serializable]
    public class PayloadDictionary : com.brabenor.tool.ISerializableJson
    {
        /// <summary>
        /// Serialize returns this same instance, so callers receive the live dictionary.
        /// </summary>
        private Dictionary<string, object> dic;
        public PayloadDictionary()
        {
            dic = new Dictionary<string, object>();
        }
        /// <summary>
        /// Keeps the caller's dictionary by reference, so later Add calls also modify that
        /// dictionary.
        /// </summary>
        public void Deserialize(Dictionary<string, object> dic)
        {
            this.dic = dic;
        }

        /// <summary>
        /// Overwrites an existing key instead of throwing as Dictionary.Add would on a duplicate;
        /// the effect equals dic[key] = obj.
        /// </summary>
        public void Add(string key, object obj)
        {
            if (dic.ContainsKey(key))
            {
                dic[key] = obj;
            }
            else
            {
                dic.Add(key, obj);
            }
        }
        public Dictionary<string, object> Serialize()
        {
            return dic;
        }
    }
}
