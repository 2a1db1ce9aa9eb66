// Stand-in for Unity's player services: Application, Screen, SystemInfo, Debug, PlayerPrefs, Resources, Random,
// and the phone's Java bridge (AndroidJavaObject/AndroidJavaClass), headless.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

	public static class Application
	{
		static string s_data;
		public static string persistentDataPath
		{
			get
			{
				if (s_data == null)
				{
					s_data = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA");
					if (string.IsNullOrEmpty(s_data)) s_data = Path.Combine(Path.GetTempPath(), "unity_persistent_data");
					Directory.CreateDirectory(s_data);
				}
				return s_data;
			}
		}
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		/// <summary>
		/// This is fixed at Android whatever the host is, where Unity reports the platform the
		/// player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// This is always true here, unlike Unity, where it is false in the editor outside play
		/// mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get { return EngineHost.LoadedLevelName; } }
		public static void LoadLevel(string name) { EngineHost.RequestLoad(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.RequestLoad(name); }
		// The player stops: every script gets OnApplicationQuit, the scene is torn down (OnDestroy) and the start program sees EngineHost.QuitRequested.
		public static void Quit()
		{
			if (EngineHost.QuitRequested) return;
			EngineHost.QuitRequested = true;
			foreach (var go in EngineHost.AllObjects()) Lifecycle.Send(go, "OnApplicationQuit", null);
			foreach (var go in EngineHost.RootObjects()) EngineHost.DestroyNow(go);
		}
	}

	public sealed class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static bool fullScreen = true;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// This is one fixed value for every run, where Unity gives an identifier of the device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "headless-device-0001"; } }
	}

	public static class TouchScreenKeyboard
	{
		/// <summary>
		/// This is always false, because no on-screen keyboard exists in this stub.
		/// </summary>
		public static bool visible { get { return false; } }
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		static readonly bool s_on = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";
		/// <summary>
		/// Output goes to standard error only when UNITY_LOG is "1", and every overload drops its
		/// context argument, whereas Unity always logs.
		/// </summary>
		static void Write(LogType t, object m) { if (s_on) Console.Error.WriteLine("[" + t + "] " + m); }
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); EngineHost.OnException(exception); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_prefs;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, object> Prefs
		{
			get
			{
				if (s_prefs != null) return s_prefs;
				s_prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (var line in File.ReadAllLines(FilePath))
					{
						var p = line.Split('\t');
						if (p.Length != 3) continue;
						string k = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
						s_prefs[k] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
					}
				return s_prefs;
			}
		}
		/// <summary>
		/// Every set rewrites the whole file at once, where Unity keeps changes in memory until
		/// Save or quit.
		/// </summary>
		static void Set(string key, object v) { Prefs[key] = v; Save(); }
		public static void Save()
		{
			File.WriteAllLines(FilePath, Prefs.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t"
				+ Uri.EscapeDataString(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))));
		}
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
		public static void DeleteAll() { Prefs.Clear(); Save(); }
	}

	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> s_cache = new Dictionary<(string, Type), Object>();
		static readonly string[] s_ext = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml" };
		static string Root
		{
			get
			{
				var r = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
				return string.IsNullOrEmpty(r) ? Path.Combine(AppContext.BaseDirectory, "Resources") : r;
			}
		}
		static string DataFile(string path)
		{
			foreach (var e in s_ext) { var f = Path.Combine(Root, path + e); if (File.Exists(f)) return f; }
			return null;
		}

		static bool ArtFile(string path)
		{
			var dir = Path.GetDirectoryName(Path.Combine(Root, path));
			return Directory.Exists(dir) && Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Length > 0;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		// A data file shipped with the game loads as a TextAsset; any other asset is a blank placeholder named after its path.
		public static Object Load(string path, Type systemTypeInstance)
		{
			var key = (path, systemTypeInstance);
			if (s_cache.TryGetValue(key, out var o) && o != null) return o;
			var file = DataFile(path);
			var type = systemTypeInstance;
			if (file != null && type.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			else if (type == typeof(TextAsset)) o = null;
			else if (type == typeof(Object) || type == typeof(GameObject)) o = new GameObject(Path.GetFileName(path), true) { m_placeholder = true };
			else if (typeof(Component).IsAssignableFrom(type)) o = type.IsAbstract ? null : new GameObject(Path.GetFileName(path), true) { m_placeholder = true }.AddComponent(type);
			else
			{
				if (type == typeof(Texture)) type = typeof(Texture2D);
				// Art is a blank placeholder where the game ships a file for it; a missing numbered texture loads null.
				if (typeof(Texture).IsAssignableFrom(type) && !ArtFile(path)) return null;
				try { o = (Object)Activator.CreateInstance(type, true); o.name = Path.GetFileName(path); } catch (MissingMethodException) { o = null; }
			}
			if (o != null) s_cache[key] = o;
			return o;
		}
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			var dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir) || !systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return new Object[0];
			return Directory.GetFiles(dir).Where(f => s_ext.Contains(Path.GetExtension(f))).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), typeof(TextAsset))).ToArray();
		}
		/// <summary>
		/// This does nothing and returns nothing, where Unity starts an unload and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Random
	{
		static System.Random s_rng = new System.Random();
		public static void InitState(int seed) { s_rng = new System.Random(seed); }
		public static float value { get { return (float)s_rng.NextDouble(); } }
		public static int Range(int min, int max) { return max <= min ? min : s_rng.Next(min, max); }
		/// <summary>
		/// The maximum is exclusive here because NextDouble never reaches 1, while Unity's float
		/// Range includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)s_rng.NextDouble() * (max - min); }
	}

	public class AndroidJavaObject : IDisposable
	{
		// Hook for the start program: (className, method, args) -> result (default: the channel SDK's stand-in, JavaSdk); null means every call returns the type's default.
		public static Func<string, string, object[], object> Handler = JavaSdk.Call;
		readonly string m_class;
		public AndroidJavaObject(string className, params object[] args) { m_class = className; }
		protected T Result<T>(string method, object[] args)
		{
			var r = Handler?.Invoke(m_class, method, args);
			if (r is T t) return t;
			if (typeof(T) == typeof(string)) return (T)(object)"";
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(m_class + "." + method);
			return default(T);
		}
		public void Call(string methodName, params object[] args) { Handler?.Invoke(m_class, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Result<T>(methodName, args); }
		public void CallStatic(string methodName, params object[] args) { Handler?.Invoke(m_class, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(methodName, args); }
		public T Get<T>(string fieldName) { return Result<T>(fieldName, new object[0]); }
		public T GetStatic<T>(string fieldName) { return Result<T>(fieldName, new object[0]); }
		/// <summary>
		/// This is empty, where Unity releases the underlying Java reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
