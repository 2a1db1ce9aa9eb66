// Stand-ins for Unity's WWW/WWWForm (a real HTTP request through System.Net.Http), immediate-mode GUI/GL (draw nothing),
// and UnityEngine.UI.ComboBox (a UI-extension drop-down that PathOption.cs uses; it keeps its items, draws nothing).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return new FormUrlEncodedContent(m_fields).ReadAsByteArrayAsync().Result; } }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient s_http = new HttpClient();
		readonly Task m_task;
		byte[] m_bytes = new byte[0];
		string m_error;
		Texture2D m_texture;
		public readonly string url;
		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			m_task = Run(postData, headers);
		}
		async Task Run(byte[] post, Dictionary<string, string> headers)
		{
			try
			{
				var req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (post != null) req.Content = new ByteArrayContent(post);
				if (headers != null)
					foreach (var h in headers)
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null) { req.Content.Headers.Remove(h.Key); req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
				using (var resp = await s_http.SendAsync(req).ConfigureAwait(false))
				{
					m_bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e) { m_error = (e.InnerException ?? e).Message; }
		}
		public bool isDone { get { return m_task.IsCompleted; } }
		/// <summary>
		/// Progress jumps from 0 to 1 at completion, where Unity reports intermediate progress of
		/// the transfer.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_error : null; } }
		public byte[] bytes { get { return isDone ? m_bytes : new byte[0]; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(m_bytes) : ""; } }
		public Texture2D texture
		{
			get
			{
				if (m_texture == null) { m_texture = new Texture2D(8, 8); if (isDone) m_texture.LoadImage(m_bytes); }
				return m_texture;
			}
		}
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }
		public void Dispose() { }
	}

	public class GUIStyle
	{
		public static GUIStyle none { get; } = new GUIStyle();
		public TextAnchor alignment;
		public int fontSize;
		public FontStyle fontStyle;
	}

	public class GUISkin : Object
	{
		public Font font;
	}

	public static class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();
		/// <summary>
		/// This never reports a click, since nothing is drawn.
		/// </summary>
		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		/// <summary>
		/// The text comes back unchanged, as no input reaches it.
		/// </summary>
		public static string TextField(Rect position, string text, int maxLength) { return text; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}

	public static class GL
	{
		public const int LINES = 1;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) { }
		public static void Vertex3(float x, float y, float z) { }
	}
}

namespace UnityEngine.UI
{
	public class ComboBox : MonoBehaviour
	{
		public class Item { public Action<string> onSelect; public string id, type; }
		public readonly List<Item> items = new List<Item>();
		public int shown;
		// Sets entry index (reread: the list is being rebuilt, so entries past index are dropped first).
		public void SetComboItem(Action<string> onSelect, int index, string id, string type, bool reread)
		{
			if (reread && items.Count > index) items.RemoveRange(index, items.Count - index);
			var item = new Item { onSelect = onSelect, id = id, type = type };
			if (index < items.Count) items[index] = item; else items.Add(item);
		}
		public void ShowComboItem(int count) { shown = Mathf.Min(count, items.Count); }
	}
}
