// Stand-in for what Unity's serializer does: Instantiate's deep copy, and filling the fields a scene/prefab would have set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>
		/// Unlike Unity's serializer, which skips readonly fields, this test accepts them, so Clone
		/// copies them; Filler checks IsInitOnly on its own.
		/// </summary>
		internal static bool Serialized(FieldInfo f) { return !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsStatic && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType); }

		static bool Serializable(Type t)
		{
			// A jagged array or a List of Lists passes this test, though Unity does not serialize
			// such nested collections without a wrapper class.
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(Object).Assembly) return true;
#pragma warning disable SYSLIB0050
			return (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System") && !t.IsGenericType;
#pragma warning restore SYSLIB0050
		}

		internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				var a = original.CloneAsset();
				a.name = original.name + "(Clone)";
				return a;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = CopyTree(src, map);
			foreach (var pair in map.ToArray()) if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			root.name = src.name + "(Clone)";
			foreach (var t in root.GetComponentsInChildren<Transform>(true)) { t.gameObject.m_asset = false; EngineHost.s_objects.Add(t.gameObject); }
			if (parent != null) root.transform.SetParent(parent, false);
			else if (!src.m_asset) { root.transform.position = src.transform.position; root.transform.rotation = src.transform.rotation; root.transform.localScale = src.transform.lossyScale; }
			if (pos.HasValue) root.transform.position = pos.Value;
			if (rot.HasValue) root.transform.rotation = rot.Value;
			if (root.activeInHierarchy) Lifecycle.ActivationChanged(root, true);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, m_active = src.m_active, m_placeholder = src.m_placeholder };
			map[src] = go;
			var st = src.transform; var dt = go.transform;
			map[st] = dt;
			dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
			foreach (var c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				var d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.m_go = go; go.m_components.Add(d); map[c] = d;
			}
			foreach (var ch in st.m_children)
			{
				var cgo = CopyTree(ch.gameObject, map);
				cgo.transform.m_parent = dt; dt.m_children.Add(cgo.transform);
			}
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour b) ((Behaviour)dst).m_enabled = b.m_enabled;
			for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(Flags)) if (engine || Serialized(f)) f.SetValue(dst, Copy(f.GetValue(src), map, 0, engine));
			}
		}

		static object Copy(object v, Dictionary<object, object> map, int depth, bool engine)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Array a:
					var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth, engine), i);
					return na;
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in l) nl.Add(Copy(e, map, depth, engine));
					return nl;
			}
			var type = v.GetType();
			// Past depth 7 a nested object is shared with the original rather than copied, while
			// Unity's serializer copies nested classes down to a limit of 10 levels.
			if (type.IsValueType || engine || depth > 7 || !Serializable(type)) return v;
			object n;
			try { n = Activator.CreateInstance(type, true); } catch (MissingMethodException) { n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
			for (var t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(Flags)) if (Serialized(f)) f.SetValue(n, Copy(f.GetValue(v), map, depth + 1, false));
			return n;
		}
	}

	internal static class Filler
	{
		static readonly List<MonoBehaviour> s_filling = new List<MonoBehaviour>();
		static readonly Regex s_prefab = new Regex("prefab|prefeb|Prefab|(^|_)[Pp]re($|_)|[a-z]Pre$");
		static readonly Dictionary<Type, bool> s_singleton = new Dictionary<Type, bool>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Before Awake: give each null serialized field what Unity's scene data would have held: a scene object or a
		// placeholder for engine types, an empty array/list, a new instance of a [Serializable] class (filled likewise).
		internal static void Fill(MonoBehaviour mb)
		{
			if (s_filling.Count > 8) return;
			s_filling.Add(mb);
			try { FillFields(mb, mb.GetType(), typeof(MonoBehaviour), mb, 0); EngineHost.Filled(mb); }
			finally { s_filling.Remove(mb); }
		}

		static void FillFields(object target, Type type, Type stop, MonoBehaviour owner, int depth)
		{
			for (var t = type; t != stop && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(Flags))
				{
					if (f.IsInitOnly || !Cloner.Serialized(f) || f.IsDefined(typeof(HideInInspector)) || !EngineHost.FillField(f)) continue;
					var cur = f.GetValue(target);
					if (cur != null && !(cur is Object o && o == null)) continue;
					var v = f.FieldType == owner.GetType() ? null : Make(f.FieldType, f.Name, owner, depth);
					if (v != null) f.SetValue(target, v);
				}
		}

		static bool EngineType(Type t) { return typeof(Object).IsAssignableFrom(t); }

		static object Make(Type ft, string name, MonoBehaviour owner, int depth)
		{
			if (ft.IsArray)
			{
				var et = ft.GetElementType();
				int n = EngineType(et) && !et.IsAbstract && (et == typeof(GameObject) || typeof(Component).IsAssignableFrom(et)) ? EngineHost.FillArrayLength(owner.GetType(), name) : 0;
				var arr = Array.CreateInstance(et, n);
				for (int i = 0; i < n; i++) { var go = Child(name + i, owner, false); arr.SetValue(et == typeof(GameObject) ? go : et == typeof(Transform) ? go.transform : (object)go.AddComponent(et), i); }
				return arr;
			}
			if (ft.IsGenericType) return Activator.CreateInstance(ft);
			if (!EngineType(ft))
			{
				// Class fields nested past depth 6 stay null here, while Unity creates
				// serializable class instances down to its 10-level limit.
				if (!ft.IsClass || ft == typeof(string) || ft.IsAbstract || depth > 6) return null;
				object n;
				try { n = Activator.CreateInstance(ft, true); } catch (MissingMethodException) { n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(ft); }
				FillFields(n, ft, typeof(object), owner, depth + 1);
				return n;
			}
			bool prefab = s_prefab.IsMatch(name);
			if (ft == typeof(GameObject)) return Child(name, owner, prefab);
			if (typeof(Component).IsAssignableFrom(ft))
			{
				if (!prefab && Singleton(ft))
				{
					var existing = Object.FindObjectsOfType(ft).FirstOrDefault(o => o.GetType() == ft);
					if (existing != null) return existing;
				}
				var busy = s_filling.FirstOrDefault(m => m.GetType() == ft);
				if (busy != null) return busy;
				if (ft.IsAbstract || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour)) return null;
				var go = Child(name, owner, prefab);
				return ft == typeof(Transform) ? go.transform : go.AddComponent(ft);
			}
			if (ft == typeof(Texture)) ft = typeof(Texture2D);
			if (ft.IsAbstract || ft == typeof(Object)) return null;
			try { var a = (Object)Activator.CreateInstance(ft, true); a.name = name; return a; }
			catch (MissingMethodException) { return null; }
		}

		static GameObject Child(string name, MonoBehaviour owner, bool prefab)
		{
			if (prefab) return new GameObject(name, true) { m_placeholder = true };
			var go = new GameObject(name) { m_placeholder = true };
			go.transform.SetParent(owner.transform, false);
			return go;
		}

		// A type that keeps a static reference to its own instance is meant to exist once.
		static bool Singleton(Type t)
		{
			if (!s_singleton.TryGetValue(t, out var r))
			{
				const BindingFlags sf = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				s_singleton[t] = r = t.GetFields(sf).Any(f => f.FieldType == t) || t.GetProperties(sf).Any(p => p.PropertyType == t);
			}
			return r;
		}
	}
}
