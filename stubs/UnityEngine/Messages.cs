// Stand-in for the game engine: calling script methods by name (SendMessage and its kin, Invoke,
// lifecycle methods). Private methods are reached too; a method with 0 or 1 parameter is taken.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> s_cache = new Dictionary<(Type, string), MethodInfo[]>();

		// Every instance method of that name with at most one parameter, most derived class first.
		static MethodInfo[] Candidates(Type type, string name)
		{
			MethodInfo[] found;
			if (s_cache.TryGetValue((type, name), out found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
			found = list.ToArray();
			s_cache[(type, name)] = found;
			return found;
		}

		/// <summary>With a value: a method taking it, else one without parameters; without: the other way round.</summary>
		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			MethodInfo zero = null, one = null;
			foreach (MethodInfo m in Candidates(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (zero == null) zero = m; continue; }
				Type pt = ps[0].ParameterType;
				bool fits = value == null ? (!pt.IsValueType || ps[0].HasDefaultValue) : pt.IsInstanceOfType(value);
				if (fits && one == null) one = m;
			}
			return value != null ? (one ?? zero) : (zero ?? one);
		}

		internal static object[] Args(MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) return null;
			if (value == null && ps[0].HasDefaultValue) value = ps[0].DefaultValue;
			return new[] { value };
		}

		/// <summary>Calls the named method on every script of the object; true when one had it.</summary>
		internal static bool Send(GameObject go, string methodName, object value, bool withValue)
		{
			if (string.IsNullOrEmpty(methodName)) return false;
			bool any = false;
			// Send itself never checks whether the object is active, while Unity sends no message
			// to inactive objects.
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), methodName, value);
				if (m == null) continue;
				any = true;
				object result = EngineHost.Call(mb, m, Args(m, value));
				if (result is IEnumerator && mb.gameObject.activeInHierarchy) mb.StartCoroutine((IEnumerator)result);
			}
			return any;
		}
	}

	internal static class Invokes
	{
		class Entry
		{
			public MonoBehaviour owner;
			public string name;
			public double due;
			public float repeat;
			public int frame;
			public bool cancelled;
		}

		static readonly List<Entry> s_entries = new List<Entry>();

		internal static void Clear() { s_entries.Clear(); }

		internal static void Add(MonoBehaviour owner, string name, float time, float repeat)
		{
			s_entries.Add(new Entry { owner = owner, name = name, due = EngineHost.s_time + time, repeat = repeat, frame = Time.frameCount });
		}

		internal static void Cancel(MonoBehaviour owner, string name)
		{
			foreach (Entry e in s_entries)
				if (ReferenceEquals(e.owner, owner) && (name == null || e.name == name)) e.cancelled = true;
			s_entries.RemoveAll(e => e.cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			foreach (Entry e in s_entries)
				if (ReferenceEquals(e.owner, owner) && !e.cancelled && (name == null || e.name == name)) return true;
			return false;
		}

		internal static void Step()
		{
			foreach (Entry e in s_entries.ToArray())
			{
				if (e.cancelled) continue;
				if (!e.owner) { e.cancelled = true; continue; }
				if (e.frame >= Time.frameCount || EngineHost.s_time < e.due - 1e-6) continue;
				if (e.repeat > 0f) e.due += e.repeat; else e.cancelled = true;
				// With a null value, a one-parameter method is taken when no parameterless one
				// exists, and it receives null or its default; Unity's Invoke calls only
				// parameterless methods.
				MethodInfo m = Messages.FindMethod(e.owner.GetType(), e.name, null);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called."); continue; }
				EngineHost.Call(e.owner, m, Messages.Args(m, null));
			}
			s_entries.RemoveAll(e => e.cancelled);
		}
	}
}
