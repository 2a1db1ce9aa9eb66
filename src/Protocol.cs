/*
 * Defines the command codes sent to the account server and Payload, a thin wrapper over a
 * string-keyed dictionary used to build and read message bodies. Set either overwrites or adds the
 * key and returns the same instance, so calls can be chained. Get returns null for an absent key
 * and also when the wrapped dictionary is null.
 */
using System.Collections.Generic;


enum SSO_MSG_CMD_C2S
{
    sso_login,

    sso_regist,

    sso_modify_info,

    sso_modify_pass,

    agent_login,

    client_4p_setting,

    client_start_game
}

public class Payload
{
    public Dictionary<string, object> dic;

    public Payload()
    {
        dic = new Dictionary<string, object>();
    }

    /// <summary>
    /// Keeps the given dictionary itself, which may be null when AccountServer's cast of the
    /// reply's "payload" value fails.
    /// </summary>
    public Payload(Dictionary<string, object> dic)
    {
        this.dic = dic;
    }

    public Payload Set(string key, object value)
    {
        if (dic.ContainsKey(key))
        {
            dic[key] = value;
        }
        else
        {
          dic.Add(key, value);
        }
        return this;
    }

    public object Get(string key)
    {
        if (dic != null&&dic.ContainsKey(key))
        {
            return dic[key];
        }
        return null;
    }
}
