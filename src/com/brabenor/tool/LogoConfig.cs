/*
 * Reads a logo id and URL from a string dictionary, using the literal "default" for any missing
 * key.
 */
using UnityEngine;

namespace com.brabenor.tool
{
    public class LogoConfig
    {
        public string logo_id = string.Empty;
        public string logo_url = string.Empty;

        public LogoConfig()
        {
        }

        public void setConfig(System.Collections.Generic.Dictionary<string, string> dic)
        {
            logo_id = GetValue(dic, "logo.id");
            logo_url = GetValue(dic, "logo.url");
        }

        private string GetValue(System.Collections.Generic.Dictionary<string, string> dic, string key)
        {
            // A key that is present with a null value returns null, not the fallback.
            if (dic.ContainsKey(key))
            {
                return dic[key];
            }
            return "default";
        }
    }
}
