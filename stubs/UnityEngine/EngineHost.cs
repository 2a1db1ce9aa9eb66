// EngineHost is NOT a Unity type: it is this headless stand-in's player loop, which the start program drives
// (frames, scene builders, level loading, input queue). Also here: Time, Input, KeyCode.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly List<(Object obj, float at)> s_destroy = new List<(Object, float)>();
		static readonly Queue<Action> s_input = new Queue<Action>();
		internal static readonly Stopwatch s_clock = Stopwatch.StartNew();
		static double s_last;
		static string s_pendingLevel;
		static AsyncOperation s_pendingOp;

		// Which fields Filler may fill (default: fields declared outside the engine and NGUI stand-ins).
		public static Func<FieldInfo, bool> FillField = f => f.DeclaringType.Assembly != typeof(Object).Assembly && f.DeclaringType.Assembly.GetName().Name != "NGUI";
		// How many objects a scene holds in an array field of scene objects (type of the owner, field name); default none.
		public static Func<Type, string, int> FillArrayLength = (t, f) => 0;
		// Called once a behaviour's serialized fields are in place, before its Awake: the start sets a scene's own values there.
		public static Action<MonoBehaviour> Filled = mb => { };
		public static event Action<Exception> ExceptionLogged;
		internal static void OnException(Exception e) { ExceptionLogged?.Invoke(e); }

		public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }
		public static string LoadedLevelName { get; private set; } = "";
		public static bool QuitRequested { get; internal set; }
		public static List<GameObject> RootObjects() { return s_objects.Where(g => g.transform.parent == null).ToList(); }
		public static IEnumerable<GameObject> AllObjects() { return s_objects.ToArray(); }

		// Loads a level now: destroys every object not kept by DontDestroyOnLoad, then runs the registered builder.
		public static void LoadLevelNow(string name)
		{
			foreach (var go in RootObjects()) if (!go.m_keep) DestroyNow(go);
			LoadedLevelName = name;
			if (s_scenes.TryGetValue(name, out var build)) build();
			else Debug.LogError("Scene '" + name + "' is not registered with EngineHost.RegisterScene");
		}
		internal static AsyncOperation RequestLoad(string name)
		{
			s_pendingLevel = name;
			return s_pendingOp = new AsyncOperation();
		}

		// Input queue: each event applies at the start of the next frame; a press is released one frame later.
		public static void PressKey(KeyCode key) { s_input.Enqueue(() => Input.Down(key)); s_input.Enqueue(null); s_input.Enqueue(() => Input.Up(key)); }
		public static void KeyDown(KeyCode key) { s_input.Enqueue(() => Input.Down(key)); }
		public static void KeyUp(KeyCode key) { s_input.Enqueue(() => Input.Up(key)); }
		public static void Click(float x, float y, int button = 0)
		{
			s_input.Enqueue(() => { Input.mousePosition = new Vector3(x, y, 0); Input.Down(KeyCode.Mouse0 + button); });
			s_input.Enqueue(null);
			s_input.Enqueue(() => Input.Up(KeyCode.Mouse0 + button));
		}
		public static void MoveMouse(float x, float y) { s_input.Enqueue(() => Input.mousePosition = new Vector3(x, y, 0)); }

		// One player-loop frame; deltaTime is the real time since the last frame unless given.
		public static void RunFrame(float deltaTime = -1)
		{
			double now = s_clock.Elapsed.TotalSeconds;
			float dt = deltaTime >= 0 ? deltaTime : (float)Math.Min(now - s_last, Time.maximumDeltaTime);
			s_last = now;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += dt;
			// A requested load runs whole at the start of the next frame and marks its operation
			// done there, whereas Unity's async loading can spread over several frames.
			if (s_pendingLevel != null)
			{
				string level = s_pendingLevel; var op = s_pendingOp;
				s_pendingLevel = null; s_pendingOp = null;
				LoadLevelNow(level);
				op.m_done = true;
			}
			Input.BeginFrame();
			while (s_input.Count > 0) { var a = s_input.Dequeue(); if (a == null) break; a(); }

			// Per frame: Start for behaviours not yet started, Update, Animation time, Invoke
			// timers, coroutine phase 0, LateUpdate, coroutine phase 1, then timed Destroy; unlike
			// Unity, there is no FixedUpdate, physics or rendering step.
			var all = Behaviours();
			foreach (var mb in all) if (Live(mb) && !mb.m_started) { mb.m_started = true; mb.Call("Start"); }
			foreach (var mb in all) if (Live(mb) && mb.m_started && mb.m_update != null) Guard(mb.m_update);
			foreach (var go in s_objects.ToArray()) foreach (var c in go.m_components.ToArray()) if (c is Animation a) Guard(() => a.Advance(Time.deltaTime));
			foreach (var mb in all) if (!mb.m_destroyed && mb.m_invokes.Count > 0) RunInvokes(mb);
			RunCoroutines(all, 0);
			foreach (var mb in all) if (Live(mb) && mb.m_started && mb.m_lateUpdate != null) Guard(mb.m_lateUpdate);
			RunCoroutines(all, 1);
			foreach (var d in s_destroy.ToArray()) if (d.at <= Time.time) { s_destroy.Remove(d); DestroyNow(d.obj); }
			Time.frameCount++;
		}

		static List<MonoBehaviour> Behaviours()
		{
			var r = new List<MonoBehaviour>();
			foreach (var go in s_objects.ToArray()) foreach (var c in go.m_components) if (c is MonoBehaviour mb) r.Add(mb);
			return r;
		}
		static bool Live(MonoBehaviour mb) { return !mb.m_destroyed && mb.m_awoken && mb.enabled && mb.gameObject.activeInHierarchy; }
		static void Guard(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

		static void RunInvokes(MonoBehaviour mb)
		{
			foreach (var i in mb.m_invokes.ToArray())
			{
				if (Time.time < i.at || !mb.m_invokes.Contains(i)) continue;
				if (i.rate > 0) i.at += i.rate; else mb.m_invokes.Remove(i);
				if (!mb.Call(i.method)) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + i.method + " couldn't be called.");
				if (mb.m_destroyed) return;
			}
		}

		static void RunCoroutines(List<MonoBehaviour> all, int phase)
		{
			foreach (var mb in all)
				if (!mb.m_destroyed && mb.m_coroutines.Count > 0)
					foreach (var c in mb.m_coroutines.ToArray()) if (c.Ready(phase)) c.Step();
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			if (!s_destroy.Any(d => ReferenceEquals(d.obj, obj))) s_destroy.Add((obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) { go.m_active = false; Lifecycle.ActivationChanged(go, false); }
				foreach (var t in Enumerable.Reverse(go.GetComponentsInChildren<Transform>(true)))
				{
					foreach (var c in t.gameObject.m_components.ToArray()) if (!c.m_destroyed) Finish(c);
					t.gameObject.m_destroyed = true;
					s_objects.Remove(t.gameObject);
				}
				go.transform.m_parent?.m_children.Remove(go.transform);
				go.transform.m_parent = null;
				return;
			}
			if (obj is Component comp)
			{
				if (comp is MonoBehaviour mb && mb.enabled && mb.m_awoken && comp.gameObject.activeInHierarchy) mb.Call("OnDisable");
				Finish(comp);
				comp.gameObject.m_components.Remove(comp);
				return;
			}
			obj.m_destroyed = true;
		}

		static void Finish(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				mb.StopAllCoroutines(); mb.CancelInvoke();
				if (mb.m_awoken) mb.Call("OnDestroy");
			}
			c.m_destroyed = true;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup { get { return (float)EngineHost.s_clock.Elapsed.TotalSeconds; } }
		public static float timeScale = 1f;
		public static float maximumDeltaTime = 0.3333333f;
		public static int frameCount { get; internal set; }
	}

	/// <summary>
	/// Keys and the mouse change only when EngineHost's queue applies them at a frame's start, with
	/// no device polling, unlike Unity's Input, which reflects real devices.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		internal static void BeginFrame() { s_down.Clear(); s_up.Clear(); }
		internal static void Down(KeyCode k) { if (s_held.Add(k)) s_down.Add(k); }
		internal static void Up(KeyCode k) { if (s_held.Remove(k)) s_up.Add(k); }
		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		public static bool anyKey { get { return s_held.Count > 0; } }
		public static bool anyKeyDown { get { return s_down.Count > 0; } }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
	}

	public enum KeyCode
	{
		/// <summary>
		/// Only a few of Unity's key codes are declared, with Unity's numbers, so a value such as
		/// KeyCode.Mouse0 + 3 has no name here.
		/// </summary>
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Delete = 127, KeypadEnter = 271,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
		JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333,
	}
}
