using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public struct UniWebViewMessage {
	public string rawMessage { get; private set;}

	/// <summary>
	/// The scheme of the coming url. Usually it is the `scheme` part of a URI. 
	/// Check http://en.wikipedia.org/wiki/URI_scheme to know more about URI scheme.
	/// </summary>
	public string scheme { get; private set;}
	
	/// <summary>
	/// The "path" part of the uniwebview url. This property will automatically trim the tailing "/".
	/// e.g. if the url is "uniwebview://abc/def/jkl?a=123&b=456", the path should be "abc/def/jkl".
	/// </summary>
	public string path { get; private set;}
	
	/// <summary>
	/// The arguments carried by the url. They are parsed to key-vaue pairs for convenience.
	/// You can access the arguments by dictionary's methods.
	/// e.g. if the url is "uniwebview://abc/def/jkl?a=123&b=456", the args should be ["a"] = "123", ["b"] = "456".
	/// </summary>
	public Dictionary<string, string> args { get; private set;}
	
	/// <summary>
	/// Create a UniWebviewMessage by given raw URL, from the native UIWebView.
	/// </summary>
	/// <param name="rawMessage">Raw message URL passed to Unity</param>
	public UniWebViewMessage(string rawMessage) {
		this.rawMessage = rawMessage;
		string[] baseDivision = rawMessage.Split(new string[] {"://"}, System.StringSplitOptions.None);
		if (baseDivision.Length >= 2) {
			scheme = baseDivision[0];
			string pathAndArgs = string.Empty;
			for (int i = 1; i < baseDivision.Length; i++) {
				pathAndArgs += baseDivision[i];
			}
			string[] pathAndArgsDivision = pathAndArgs.Split(new char[] {'?'});
			path = pathAndArgsDivision[0].TrimEnd(new char[] {'/'});
			args = new Dictionary<string, string>();
			if (pathAndArgsDivision.Length > 1) {
				var pathAgumentsDivision = pathAndArgsDivision[1].Split(new char[]{'&'});
				foreach (var keyValueString in pathAgumentsDivision) {
					string[] keyValuePair = keyValueString.Split(new char[] {'='});
					if (keyValuePair.Length > 1) {
						args[keyValuePair[0]] = WWW.UnEscapeURL(keyValuePair[1]);
					}
				}
			}
		} else {
			Debug.LogError("Bad url scheme. Can not be parsed to UniWebViewMessage: " + rawMessage);
		}
	}
}
public class WebView : MonoBehaviour {
    public delegate void LoadBeginDelegate(UniWebView webView , string loadingUrl);
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success , string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView,UniWebViewMessage message);
    public delegate void ExcuteJavaScriptFinishedDelegate(UniWebView webView , string result);
    public delegate void ReceiveShouldCloseDelegate(UniWebView webView);
    public Camera m_camera;				//WebView的摄像机
    public UISprite m_showSize;			//显示的区域
    public string m_url;				//要显示的链接
	private UniWebView m_webView;		//WebView对象
    private bool m_isReLoad = false;	//是否重新加载

	//html_loading
    private List<string> html_loading;
    private string location_href_id= "location.href";
    private string loading_img_id = "loading_img";
    public LoadBeginDelegate OnLoadBengin;
    public LoadCompleteDelegate OnLoadComplete;
    public ReceivedMessageDelegate OnReceivedMessage;
    public ExcuteJavaScriptFinishedDelegate OnEcuteJavaScriptFinished;
    public ReceiveShouldCloseDelegate OnWebViewShouldClose;

	void Awake() {
		gameObject.name = "webView" + gameObject.GetInstanceID();
	}
    void Start() {
		HtmlFileRead("Data/html_loading");//读取文件
    }
    void HtmlFileRead(string path) {
		html_loading = new List<string>();
		//目前使用的是 UTF-8 保存  
		TextAsset c = Resources.Load<TextAsset>(path);
		string str = c.text;
		StringReader sr = new StringReader(str);
		string line ;
		while((line = sr.ReadLine()) != null){
			html_loading.Add(line);
		}
		sr.Close();
		sr.Dispose();
    }

	/// <summary>
	/// 显示WebView
	/// </summary>
	/// <param name="showtoolbar">是否显示二级菜单</param>
    public void Show(bool showtoolbar = false) {
		m_webView = GetComponent<UniWebView>();
		if (m_webView == null) {
			m_webView = gameObject.AddComponent<UniWebView>();
			m_webView.OnLoadBegin += MyLoadBegin;
			m_webView.OnLoadComplete += MyLoadComplete;
			m_webView.OnReceivedMessage += MyReceivedMessage;
			m_webView.OnEvalJavaScriptFinished += MyExcuteJavaScriptFinished;
			m_webView.InsetsForScreenOreitation += MyInsetsForScreenOreitation;
			m_webView.SetShowSpinnerWhenLoading(false);
		}
		if (string.IsNullOrEmpty(m_url)) {
			return;
		}
		//清除缓存
		m_webView.CleanCache();
		m_webView.url = m_url;
		m_webView.Load();
		m_webView.ShowToolBar(true);
		m_isReLoad = false;
	}

	/// <summary>
	/// 显示WebView
	/// </summary>
	/// <param name="htmlstring">要打开的是否为HTMLString(反之为url)</param>
	/// <param name="showtoolbar">是否显示二级菜单</param>
    public void Show(bool htmlstring , bool showtoolbar) {
		m_webView = GetComponent<UniWebView>();
		if (m_webView == null) {
			m_webView = gameObject.AddComponent<UniWebView>();
			m_webView.OnLoadBegin += MyLoadBegin;
			m_webView.OnLoadComplete += MyLoadComplete;
			m_webView.OnReceivedMessage += MyReceivedMessage;
			m_webView.OnWebViewShouldClose += MyWebViewShouldClose;
			m_webView.OnEvalJavaScriptFinished += MyExcuteJavaScriptFinished;
			m_webView.InsetsForScreenOreitation += MyInsetsForScreenOreitation;
			m_webView.SetShowSpinnerWhenLoading(false);
		}
		if (string.IsNullOrEmpty(m_url)) return;

		//清除缓存
		m_webView.CleanCache();
		m_webView.url = m_url;
		string htmlStr=string.Empty;
		bool location_href = false;
		SetHtmlString(ref htmlStr, out location_href, m_url);
		if (location_href) {
            m_webView.LoadHTMLString (htmlStr, m_url);
		} else {
			m_webView.Load();
		}
		m_webView.ShowToolBar(true);
		m_isReLoad = false;
	}
	private void SetHtmlString(ref string html, out bool location_href , string url) {
		location_href = false;

		if (html_loading != null && html_loading.Count>0) {
			int count = html_loading.Count;
			for (int i = 0; i < count; i++) {
				string line = html_loading[i];
				if (line.Trim().Equals(location_href_id)) {
					location_href = true;
					line = line + "='" + url + "';";
				} else if (line.Trim().Contains(loading_img_id)) {
					string imgurl = "logo.png";
#if UNITY_ANDROID
					imgurl = "jar:file://" + Application.dataPath + "!/assets/" + imgurl;
#endif
					line = "<img  src='" + imgurl + "'/>";
				}
				if (i == 0 || i == count - 1) {
					html += line;
				} else {
					html += "\n" + line;
				}
			}
		}
	}

	/// <summary>
	/// 返回上一页
	/// </summary>
	public void GoBack() {
		if (m_webView == null) return;

		m_webView.GoBack();
	}

	/// <summary>
	/// 关闭WebView
	/// </summary>
    public void Close() {

        if (m_webView == null) return;
		m_webView.OnLoadBegin -= MyLoadBegin;
		m_webView.OnLoadComplete -= MyLoadComplete;
		m_webView.OnReceivedMessage -= MyReceivedMessage;
		m_webView.OnEvalJavaScriptFinished -= MyExcuteJavaScriptFinished;
		m_webView.InsetsForScreenOreitation += MyInsetsForScreenOreitation;
		m_webView.HideToolBar(false);
		m_webView.Hide();
		Destroy(m_webView);
		m_webView = null;
	}

    //重写页面退出的时候.
    public void OnApplicationFocus( bool focusStatus ) {

        if (m_isReLoad && focusStatus) {
            if(m_webView) {
                m_webView.Reload();//添加当系统软退出之后打开的时候 刷新一下 页面
            }
            m_isReLoad = false;
        } else {
            m_isReLoad = true;
        }
    }

	/// <summary>
	/// 执行JavaScript 方法
	/// </summary>
	/// <param name="funName">js的方法名</param>
	/// <param name="funParms">js方法 参数</param>
    public void ExcuteJS(string funName, string[] funParms) {
        string funArgs = string.Empty;
        for (int i = 0; funParms != null && i < funParms.Length;i++ ) {
           if(IsNumeric(funParms[i])){
               funArgs += i == 0 ? funParms[i] : "," + funParms[i];
           }else{
               string escaped = funParms[i].Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r");
               funArgs += i == 0 ? "\"" + escaped + "\"" : ",\"" + escaped + "\"";
           }
        }
        m_webView.EvaluatingJavaScript(funName + "(" + funArgs + ")");
    }

	/// <summary>
	/// 判定一个str是否 是数字型
	/// </summary>
	/// <param name="value"></param>
	/// <returns></returns>
    public static bool IsNumeric(string value) {
        return Regex.IsMatch(value, @"^[+-]?(\d+[.]?\d*|[.]\d+)$");
    }

	/// <summary>
	/// 重新设置 关键词 去触发 js 执行主程方法
	/// </summary>
	/// <param name="scheme"></param>
    public void AddMessageScheme(string scheme) {
		if(string.IsNullOrEmpty(scheme)) return;
        m_webView.AddUrlScheme (scheme);
	}

	/// <summary>
	/// webView 初始化开始 加载
	/// </summary>
	/// <param name="webView"></param>
	/// <param name="loadingUrl"></param>
	private void MyLoadBegin(UniWebView webView, string loadingUrl) {
        webView.Show();
        if (OnLoadBengin != null)
            OnLoadBengin(webView, loadingUrl);
	}
	/// <summary>
	/// webView 初始化加载完成
	/// </summary>
	/// <param name="webView"></param>
	/// <param name="success"></param>
	/// <param name="errorMessage"></param>
	private void MyLoadComplete(UniWebView webView, bool success, string errorMessage) {
        
        if(OnLoadComplete != null)
            OnLoadComplete(webView, success, errorMessage);
	}
	/// <summary>
	/// 接收到 jsp 的返回数据
	/// </summary>
	/// <param name="webView"></param>
	/// <param name="message"></param>
    private void MyReceivedMessage(UniWebView webView,UniWebViewMessage message) {
        if( OnReceivedMessage != null )
            OnReceivedMessage(webView, message);
	}
	
    /// <summary>
    /// 关闭 html页面
    /// </summary>
    /// <param name="webView"></param>
	private bool MyWebViewShouldClose(UniWebView webView) {
		if (null != OnWebViewShouldClose) {
		    OnWebViewShouldClose(webView);
			return true;
		}else{
            return false;
        }
	}
	/// <summary>
	/// js脚本执行完成
	/// </summary>
	/// <param name="webView"></param>
	/// <param name="result"></param>
	private void MyExcuteJavaScriptFinished(UniWebView webView , string result) {
		if (OnEcuteJavaScriptFinished != null) {
			OnEcuteJavaScriptFinished(webView, result);
		}
	}
    /// <summary>
    /// 区域页面大小
    /// </summary>
    /// <param name="webView"></param>
    /// <param name="orientation"></param>
    /// <returns></returns>
	private UniWebViewEdgeInsets MyInsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation) {
		if (m_showSize != null) {
			Transform is_trans = m_showSize.transform;
			Vector3[] local_corners = m_showSize.localCorners; 

            Vector3 top_left = m_camera.WorldToScreenPoint(is_trans.TransformPoint(local_corners[0]));
			Vector3 bottom_right = m_camera.WorldToScreenPoint(is_trans.TransformPoint(local_corners[2]));

			int topArg =	(int)((Screen.height - bottom_right.y) / Screen.height * UniWebViewHelper.screenHeight);
			int leftArg =	(int)((top_left.x) / Screen.width * UniWebViewHelper.screenWidth);
			int bottomArg = (int)((top_left.y) / Screen.height * UniWebViewHelper.screenHeight);
			int rightArg =	(int)((Screen.width - bottom_right.x)/ Screen.width * UniWebViewHelper.screenWidth);
			return new UniWebViewEdgeInsets(topArg, leftArg, bottomArg, rightArg);
		} else {
			return new UniWebViewEdgeInsets(0, 0, 0, 0);
		}
	}
}
