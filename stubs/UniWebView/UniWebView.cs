// Stand-in for the UniWebView plugin core (UniWebView component, UniWebViewOrientation): headless, keeps the page it is given and reports each load as begun and completed.
using System.Collections.Generic;
using UnityEngine;

public enum UniWebViewOrientation { Portrait, LandScape }

public class UniWebView : MonoBehaviour {
	public delegate void LoadBeginDelegate(UniWebView webView, string loadingUrl);
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate void EvalJavaScriptFinishedDelegate(UniWebView webView, string result);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
	public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate(UniWebView webView, UniWebViewOrientation orientation);
	public event LoadBeginDelegate OnLoadBegin;
	public event LoadCompleteDelegate OnLoadComplete;
	public event ReceivedMessageDelegate OnReceivedMessage;
	public event EvalJavaScriptFinishedDelegate OnEvalJavaScriptFinished;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;
	public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;

	public string url;
	private string _html;
	private bool _visible, _toolBarShown, _spinnerWhenLoading = true;
	private UniWebViewEdgeInsets _insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
	private readonly List<string> _history = new List<string>();
	private readonly List<string> _schemes = new List<string> { "uniwebview" };

	public void Load() {
		int i = url == null ? -1 : url.IndexOf("://");
		if (i > 0 && _schemes.Contains(url.Substring(0, i))) {
			if (OnReceivedMessage != null) OnReceivedMessage(this, new UniWebViewMessage(url));
			return;
		}
		_html = null;
		_history.Add(url);
		Loaded();
	}

	public void LoadHTMLString(string htmlString, string baseUrl) {
		_html = htmlString;
		url = baseUrl;
		_history.Add(url);
		Loaded();
	}

	public void Reload() { Loaded(); }

	public void GoBack() {
		if (_history.Count < 2) return;
		_history.RemoveAt(_history.Count - 1);
		url = _history[_history.Count - 1];
		_html = null;
		Loaded();
	}

	/// <summary>
	/// Both events fire at once inside the load call and success is always true, while the plugin's
	/// native view reports later and can report failure.
	/// </summary>
	private void Loaded() {
		if (OnLoadBegin != null) OnLoadBegin(this, url);
		if (OnLoadComplete != null) OnLoadComplete(this, true, null);
	}

	public void Show() {
		_visible = true;
		if (InsetsForScreenOreitation != null)
			_insets = InsetsForScreenOreitation(this, Screen.width > Screen.height ? UniWebViewOrientation.LandScape : UniWebViewOrientation.Portrait);
	}

	public void Hide() { _visible = false; }
	public void CleanCache() { } // a headless view keeps no web cache
	public void AddUrlScheme(string scheme) { if (!_schemes.Contains(scheme)) _schemes.Add(scheme); }
	/// <summary>
	/// No script runs and OnEvalJavaScriptFinished is never raised here, unlike the plugin, which
	/// reports the script's result through that event.
	/// </summary>
	public void EvaluatingJavaScript(string javaScript) { Debug.Log("UniWebView JS (no script engine): " + javaScript); }
	public void ShowToolBar(bool animate) { _toolBarShown = true; }
	public void HideToolBar(bool animate) { _toolBarShown = false; }
	public void SetShowSpinnerWhenLoading(bool show) { _spinnerWhenLoading = show; }
}
