// Stand-ins for Unity's assets and device/renderer/audio components: they keep their state and draw or play nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		public byte[] bytes { get { return m_bytes; } }
		public override string ToString() { return text; }
	}

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
		public Material material;
		public int fontSize;
		public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname) { fontSize = size }; }
		public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }
	}

	public class Texture : Object
	{
		internal int m_width, m_height;
		internal Texture() { }
		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
	}

	public class Texture2D : Texture
	{
		Color[] m_pixels;
		internal Texture2D() : this(0, 0) { }
		public Texture2D(int width, int height) { m_width = width; m_height = height; m_pixels = new Color[width * height]; }
		/// <summary>
		/// Out-of-range coordinates are always clamped here, and an empty texture gives
		/// Color.clear, while Unity clamps or repeats by the texture's wrap mode.
		/// </summary>
		public Color GetPixel(int x, int y) { return m_pixels.Length == 0 ? Color.clear : m_pixels[Mathf.Clamp(y, 0, m_height - 1) * m_width + Mathf.Clamp(x, 0, m_width - 1)]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < m_width && y < m_height) m_pixels[y * m_width + x] = color; }
		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
		public void SetPixels(Color[] colors) { m_pixels = (Color[])colors.Clone(); }
		public void SetPixels32(Color32[] colors) { m_pixels = Array.ConvertAll(colors, c => (Color)c); }
		public void Apply() { }
		// Keeps the encoded bytes; the size is read from a PNG or JPEG header (no decoding).
		public bool LoadImage(byte[] data)
		{
			int w = 0, h = 0;
			if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P') { w = BE(data, 16); h = BE(data, 20); }
			else if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
				for (int i = 2; i + 9 < data.Length; i += 2 + (data[i + 2] << 8 | data[i + 3]))
				{
					if (data[i] != 0xFF) break;
					if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3) { h = data[i + 5] << 8 | data[i + 6]; w = data[i + 7] << 8 | data[i + 8]; break; }
				}
			else return false;
			m_width = w; m_height = h; m_pixels = new Color[w * h];
			return true;
		}
		static int BE(byte[] d, int o) { return d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3]; }
	}

	public class Shader : Object
	{
		internal Shader() { }
		/// <summary>
		/// Any name gives a new shader here, while Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		internal Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; foreach (var kv in source.m_props) m_props[kv.Key] = kv.Value; name = source.name; }
		public Shader shader;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		/// <summary>
		/// True here only after a Set call for that name, while Unity asks the shader whether it
		/// declares the property.
		/// </summary>
		public bool HasProperty(string name) { return m_props.ContainsKey(name); }
		public void SetColor(string name, Color value) { m_props[name] = value; }
		public Color GetColor(string name) { return m_props.TryGetValue(name, out var v) ? (Color)v : Color.white; }
		public void SetTexture(string name, Texture value) { m_props[name] = value; }
		public Texture GetTexture(string name) { return m_props.TryGetValue(name, out var v) ? (Texture)v : null; }
		public void SetFloat(string name, float value) { m_props[name] = value; }
		public float GetFloat(string name) { return m_props.TryGetValue(name, out var v) ? (float)v : 0f; }
		public bool SetPass(int pass) { return true; }
	}

	public class Sprite : Object
	{
		internal Sprite() { }
		public Texture2D texture;
		public Rect rect;
	}

	public class AudioClip : Object
	{
		internal AudioClip() { }
		public float length;
	}

	public class AnimationEvent { public float time; public string functionName; public int intParameter; }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		public AnimationEvent[] events = new AnimationEvent[0];
		public void AddEvent(AnimationEvent e) { events = events.Append(e).OrderBy(x => x.time).ToArray(); }
	}

	public class Collider : Component { public bool enabled = true; }
	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one, offset;
	}

	public class Renderer : Component
	{
		Material m_material;
		public bool enabled = true;
		public Material sharedMaterial;
		// Like Unity, reading material gives this renderer its own copy of the shared one.
		public Material material
		{
			get { if (m_material == null && sharedMaterial != null) m_material = new Material(sharedMaterial); return m_material; }
			set { m_material = value; }
		}
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class ParticleSystemRenderer : Renderer { public float maxParticleSize = 0.5f; }

	public class ParticleSystem : Component
	{
		bool m_playing = true;
		public bool isPlaying { get { return m_playing; } }
		public void Play() { m_playing = true; }
		public void Play(bool withChildren) { m_playing = true; }
		public void Stop() { m_playing = false; }
		public void Stop(bool withChildren) { m_playing = false; }
	}

	public class AudioSource : Behaviour
	{
		bool m_playing;
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get { return m_playing; } }
		/// <summary>
		/// isPlaying stays true until Stop or Pause, since no clip ever ends here, unlike Unity,
		/// where a clip that does not loop stops playing at its end.
		/// </summary>
		public void Play() { m_playing = clip != null; }
		public void Stop() { m_playing = false; }
		public void Pause() { m_playing = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	// Animation keeps its clip and which one plays; nothing is sampled, but the playing clip's time runs (EngineHost) and
	// its events send their function with their int to this object; a clip that does not loop stops at its length.
	public class Animation : Behaviour
	{
		string m_playing;
		AnimationClip m_clip;
		float m_time;
		int m_next;
		public AnimationClip clip;
		public WrapMode wrapMode;
		public bool isPlaying { get { return m_playing != null; } }
		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>
		/// Only the single clip field can match, and any non-null name returns true and counts as
		/// playing even with no such clip, unlike Unity, which returns false for a clip it does not
		/// hold.
		/// </summary>
		public bool Play(string animation) { m_playing = animation; m_clip = clip != null && clip.name == animation ? clip : null; m_time = 0; m_next = 0; return animation != null; }
		internal void Advance(float dt)
		{
			var c = m_clip;
			if (c == null || !enabled || !gameObject.activeInHierarchy) return;
			m_time += dt;
			while (m_clip == c && m_next < c.events.Length && c.events[m_next].time <= m_time) { var e = c.events[m_next++]; gameObject.SendMessage(e.functionName, e.intParameter, SendMessageOptions.DontRequireReceiver); }
			if (m_clip == c && m_time >= c.length && (c.wrapMode != WrapMode.Loop && wrapMode != WrapMode.Loop)) Stop();
		}
		public void CrossFade(string animation) { Play(animation); }
		public void Stop() { m_playing = null; m_clip = null; }
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { foreach (Camera c in FindObjectsOfType(typeof(Camera))) if (c.enabled && c.CompareTag("MainCamera")) return c; return null; } }
		public float orthographicSize = 1f;
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		// An orthographic mapping: the screen's height spans 2*orthographicSize world units around the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// The camera's rotation is ignored here, while Unity's mapping takes it into account.
			float u = 2f * orthographicSize / Screen.height;
			var c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width * 0.5f) * u, c.y + (p.y - Screen.height * 0.5f) * u, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			float u = 2f * orthographicSize / Screen.height;
			var c = transform.position;
			return new Vector3((w.x - c.x) / u + Screen.width * 0.5f, (w.y - c.y) / u + Screen.height * 0.5f, w.z - c.z);
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public Font font;
		public TextAnchor anchor;
	}
}
