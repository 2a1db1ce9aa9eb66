using System.Collections.Generic;

namespace com.brabenor.tool
{
    /// <summary>
    /// ISerializableJson 与 JSON 文本之间的转换 (MiniJSON)
    /// </summary>
    public static class JsonConvert
    {
        public static T Deserialize<T>(string json) where T : ISerializableJson, new()
        {
            return Deserialize<T>(MiniJSON.Json.Deserialize(json) as Dictionary<string, object>);
        }

        public static T Deserialize<T>(Dictionary<string, object> dic) where T : ISerializableJson, new()
        {
            T t = new T();
            t.Deserialize(dic);
            return t;
        }

        /// <summary>
        /// Each element of the JSON array is an object that becomes one T.
        /// </summary>
        public static List<T> Deserialize<T>(List<object> list) where T : ISerializableJson, new()
        {
            List<T> ret = new List<T>(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                ret.Add(Deserialize<T>(list[i] as Dictionary<string, object>));
            }
            return ret;
        }

        public static string Serialize(ISerializableJson payload)
        {
            return MiniJSON.Json.Serialize(payload.Serialize());
        }
    }
}
