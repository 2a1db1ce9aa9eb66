// Stand-in for UnityEngine.MonoBehaviour: messages by reflection (Awake/OnEnable/Start/Update/...), coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates MonoBehaviour by calling message methods found through reflection, stepping
	/// coroutines itself and queuing Invoke calls.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started;
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
		internal readonly List<Invocation> m_invokes = new List<Invocation>();
		internal Action m_update, m_lateUpdate;

		internal bool Call(string method, object arg = null, bool withArg = false)
		{
			var m = Lifecycle.Find(GetType(), method, withArg ? arg : null, withArg);
			if (m == null) return false;
			try
			{
				var r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e) StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
			var c = new Coroutine(this, routine, null);
			m_coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Lifecycle.Find(GetType(), methodName, value, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var c = StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
			if (c != null) c.m_method = methodName;
			return c;
		}
		public void StopCoroutine(IEnumerator routine) { foreach (var c in m_coroutines.ToArray()) if (c.m_root == routine) c.Stop(); }
		public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
		public void StopCoroutine(string methodName) { foreach (var c in m_coroutines.ToArray()) if (c.m_method == methodName) c.Stop(); }
		public void StopAllCoroutines() { foreach (var c in m_coroutines.ToArray()) c.Stop(); }

		public void Invoke(string methodName, float time) { m_invokes.Add(new Invocation { method = methodName, at = Time.time + time, rate = -1 }); }
		/// <summary>
		/// Accepts any repeatRate without a check, where Unity throws a UnityException for a rate
		/// that is not zero but at most 0.00001.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate) { m_invokes.Add(new Invocation { method = methodName, at = Time.time + time, rate = repeatRate }); }
		public void CancelInvoke() { m_invokes.Clear(); }
		public void CancelInvoke(string methodName) { m_invokes.RemoveAll(i => i.method == methodName); }
		public bool IsInvoking() { return m_invokes.Count > 0; }
		public bool IsInvoking(string methodName) { return m_invokes.Exists(i => i.method == methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	internal class Invocation { public string method; public float at, rate; }

	public class YieldInstruction { }
	public class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float m_seconds; public WaitForSeconds(float seconds) { m_seconds = seconds; } }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_root;
		internal string m_method;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal float m_until;
		int m_frame;
		Coroutine m_waiter;
		internal bool m_done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method) { m_owner = owner; m_root = routine; m_stack.Push(routine); }
		internal void Stop() { m_done = true; m_stack.Clear(); m_owner.m_coroutines.Remove(this); }

		// Ready to resume in this phase (0: after Update, 1: end of frame)? A yield never resumes in the frame it was made, except WaitForEndOfFrame.
		internal bool Ready(int phase)
		{
			if (m_done) return false;
			if (m_wait is WaitForEndOfFrame) return phase == 1;
			if (phase != 0 || Time.frameCount <= m_frame) return false;
			switch (m_wait)
			{
				case WaitForSeconds _: return Time.time >= m_until;
				case Coroutine c: return c.m_done;
				case AsyncOperation a: return a.isDone;
				case WWW w: return w.isDone;
				default: return true;
			}
		}

		internal void Step()
		{
			while (m_stack.Count > 0)
			{
				var e = m_stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); Stop(); return; }
				if (m_done) return;
				if (!more) { m_stack.Pop(); continue; }
				var y = e.Current;
				if (y is IEnumerator inner) { m_stack.Push(inner); continue; }
				m_wait = y; m_frame = Time.frameCount;
				if (y is WaitForSeconds w) m_until = Time.time + w.m_seconds;
				if (y is Coroutine c) c.m_waiter = this;
				return;
			}
			m_done = true;
			m_owner.m_coroutines.Remove(this);
			if (m_waiter != null && m_waiter.m_wait == this && !m_waiter.m_done) m_waiter.Step();
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Progress is only ever 0 or 1 here, whereas Unity reports fractional values while an
		/// operation runs.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0f; } }
		public bool allowSceneActivation = true;
	}

	internal static class Lifecycle
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// The most derived instance method of that name taking no argument (or one argument that fits arg).
		internal static MethodInfo Find(Type type, string name, object arg, bool withArg)
		{
			var key = (type, name, withArg ? 1 : 0);
			if (!s_methods.TryGetValue(key, out var found))
			{
				for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
					foreach (var m in t.GetMethods(Flags))
					{
						if (m.Name != name || m.IsGenericMethodDefinition) continue;
						int n = m.GetParameters().Length;
						if (n == 0 || (withArg && n == 1)) { if (found == null || n == 1) found = m; }
					}
				s_methods[key] = found;
			}
			if (found != null && found.GetParameters().Length == 1)
			{
				var pt = found.GetParameters()[0].ParameterType;
				if (arg == null ? pt.IsValueType : !pt.IsInstanceOfType(arg)) return null;
			}
			return found;
		}

		internal static bool Send(GameObject go, string method, object value)
		{
			bool any = false;
			foreach (var c in go.m_components.ToArray()) if (c is MonoBehaviour mb && !mb.m_destroyed) any |= mb.Call(method, value, true);
			return any;
		}

		internal static void Awaken(MonoBehaviour mb)
		{
			if (mb.m_awoken || mb.m_destroyed) return;
			mb.m_awoken = true;
			Filler.Fill(mb);
			mb.m_update = Bind(mb, "Update");
			mb.m_lateUpdate = Bind(mb, "LateUpdate");
			mb.Call("Awake");
			if (mb.enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy) mb.Call("OnEnable");
		}

		static Action Bind(MonoBehaviour mb, string name)
		{
			var m = Find(mb.GetType(), name, null, false);
			return m == null || m.ReturnType != typeof(void) ? null : (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
		}

		// Called when go's activeInHierarchy flipped; walks the subtree that followed it.
		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			var list = new List<MonoBehaviour>();
			Gather(go.transform, list);
			// As in a loaded scene, every object's serialized data is in place before any Awake runs.
			if (nowActive) foreach (var mb in list) if (!mb.m_awoken && !mb.m_destroyed) Filler.Fill(mb);
			foreach (var mb in list)
			{
				if (mb.m_destroyed || mb.gameObject.activeInHierarchy != nowActive) continue;
				if (nowActive) { if (!mb.m_awoken) Awaken(mb); else if (mb.enabled) mb.Call("OnEnable"); }
				else
				{
					if (mb.enabled && mb.m_awoken) mb.Call("OnDisable");
					mb.StopAllCoroutines();
				}
			}
		}

		static void Gather(Transform t, List<MonoBehaviour> list)
		{
			foreach (var c in t.gameObject.m_components.ToArray()) if (c is MonoBehaviour mb) list.Add(mb);
			foreach (var ch in t.m_children.ToArray()) if (ch.gameObject.m_active) Gather(ch, list);
		}
	}
}
