using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using com.brabenor.commonality;

/// <summary>
/// HTTP requests to the game's web (race/match) server. The server address is ko_host in
/// Data/config_web; the constants below are paths under it. Replies arrive on the main thread:
/// onSuccess with the body for a 2xx status, otherwise onFailed with the status (0 when the
/// server was not reached) and the body, or the error text when the body is empty.
/// </summary>
public class KOWebRequest : MonoBehaviour
{
    public const string RACE_HOST_URI = "race/api";
    public const string GET_MATCH_LIST = "match/list";
    public const string GET_MATCH_RANK_LIST = "match/rank_list";
    public const string GET_USER_RACE_RECORD = "match/user_record";
    public const string GET_MODIFY_USERINFO = "user/modify_info";
    public const string GET_ACROSS_TOKEN_URL = "user/across_token";
    public const string QRCODE_SCAN_QUERY = "prize/qrcode_query";
    public const string QUERY_USER_INFO = "prize/user_info";
    public const string TEST_BIND_QUERY = "phone/bind_query";
    public const string TEST_BIND_USER_PHONE = "phone/bind";
    public const string TEST_NOTICE_URL = "notice/list";
    public const int TYPE_GET_ACROSSTOKEN = 100;

    private static KOWebRequest s_instance;
    private string host;

    public static KOWebRequest instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("KOWebRequest");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<KOWebRequest>();
                s_instance.host = com.brabenor.tool.Config.CreateConfigWithFile("Data/config_web").GetValue("ko_host").TrimEnd('/');
            }
            return s_instance;
        }
    }

    /// <summary>
    /// Posts the parameters and the cmd id as a form to the path.
    /// </summary>
    public void requestKoServerPost(int cmd, string uri, Dictionary<string, object> param, RequestCallback callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("cmd", cmd);
        foreach (KeyValuePair<string, object> kv in param)
            form.AddField(kv.Key, ToText(kv.Value));
        StartCoroutine(Send(cmd, new WWW(host + "/" + uri, form), callback));
    }

    /// <summary>
    /// GETs the path with the parameters as the query; request_code only comes back to the callback.
    /// </summary>
    public void requestKoServerGet(int request_code, string uri, Dictionary<string, object> param, RequestCallback callback)
    {
        StringBuilder sb = new StringBuilder(host + "/" + uri);
        char sep = '?';
        foreach (KeyValuePair<string, object> kv in param)
        {
            sb.Append(sep).Append(WWW.EscapeURL(kv.Key)).Append('=').Append(WWW.EscapeURL(ToText(kv.Value)));
            sep = '&';
        }
        StartCoroutine(Send(request_code, new WWW(sb.ToString()), callback));
    }

    public void requestKoServer(string uri, Dictionary<string, string> param, RequestCallback callback)
    {
        requestServer(0, uri, param, callback);
    }

    /// <summary>
    /// Posts the parameters as a form; type only comes back to the callback.
    /// </summary>
    public void requestServer(int type, string uri, Dictionary<string, string> param, RequestCallback callback)
    {
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> kv in param)
            form.AddField(kv.Key, kv.Value);
        StartCoroutine(Send(type, new WWW(host + "/" + uri, form), callback));
    }

    private IEnumerator Send(int code, WWW www, RequestCallback callback)
    {
        yield return www;
        if (callback == null) yield break;
        if (www.error == null)
        {
            callback.onSuccess(code, www.text);
        }
        else
        {
            // WWW reports an HTTP failure as "<status> <reason>"; anything else never reached the server.
            int status;
            int.TryParse(www.error.Split(' ')[0], out status);
            callback.onFailed(code, status, string.IsNullOrEmpty(www.text) ? www.error : www.text);
        }
    }

    private static string ToText(object value)
    {
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    public static string Serialize<T>(T obj)
    {
        return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
    }

    public static T Deserialize<T>(string json)
    {
        return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
    }
}
