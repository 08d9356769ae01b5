// Stand-in for the game engine: Object.Instantiate. A GameObject (or a component's GameObject) is
// copied with its whole subtree: every component is made anew (so its field initialisers run) and
// gets the serialized field values of the original (public and not [NonSerialized], or
// [SerializeField]; for the engine's own components every field, for the plugins' also auto-property
// values). References to objects inside the copied subtree point to their copies. The copy is woken
// (Awake/OnEnable) once it is complete. Other objects (assets) are copied member by member.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				Object asset = original.CloneAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			if (go == null) go = comp.gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject root = null;
			EngineHost.Suspended(() =>
			{
				root = CopyTree(go, null, map);
				root.name = go.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map);
				if (position.HasValue) root.transform.position = position.Value;
				if (rotation.HasValue) root.transform.rotation = rotation.Value;
			}, () => new[] { root });
			return comp == null ? (Object)root : map[comp];
		}

		static GameObject CopyTree(GameObject src, GameObject parent, Dictionary<Object, Object> map)
		{
			bool old = EngineHost.s_creatingAsset;
			EngineHost.s_creatingAsset = false;
			var go = new GameObject(src.name);
			EngineHost.s_creatingAsset = old;
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_activeSelf = src.m_activeSelf;
			go.m_placeholder = src.m_placeholder;
			go.m_placeholderDepth = src.m_placeholderDepth;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform t = go.transform, s = src.transform;
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			if (parent != null)
			{
				t.m_parent = parent.transform;
				parent.transform.m_children.Add(t);
			}
			foreach (Component c in src.m_components.ToArray())
			{
				if (c is Transform || c.m_destroyed) continue;
				var copy = (Component)EngineHost.Construct(c.GetType());
				copy.m_gameObject = go;
				if (c is Behaviour) ((Behaviour)copy).m_enabled = ((Behaviour)c).m_enabled;
				go.m_components.Add(copy);
				map[c] = copy;
				EngineHost.ComponentAdded(copy);
			}
			foreach (Transform child in s.m_children.ToArray())
				CopyTree(child.gameObject, go, map);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		// The fields a copy takes over from its original, per class.
		static FieldInfo[] CopiedFields(Type type)
		{
			FieldInfo[] found;
			if (s_fields.TryGetValue(type, out found)) return found;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				string asm = t.Assembly.GetName().Name;
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					// Firstpass auto-property backing fields are copied here, while Unity
					// serializes an auto-property only when its backing field is marked.
					bool copy;
					if (f.IsStatic || f.IsLiteral) copy = false;
					else if (asm == "UnityEngine") copy = true;
					else copy = Placeholders.IsSerialized(f) || (asm == "Assembly-CSharp-firstpass" && !Placeholders.NotSerialized(f) && f.Name.EndsWith("k__BackingField"));
					if (copy) list.Add(f);
				}
			}
			found = list.ToArray();
			s_fields[type] = found;
			return found;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in CopiedFields(src.GetType()))
			{
				object v;
				if (TryCopyValue(f.GetValue(src), f.FieldType, map, 0, out v)) f.SetValue(dst, v);
			}
		}

		static bool TryCopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			// Null stays null here, while Unity gives a null field of a Serializable class type a
			// new default instance in the copy.
			if (v == null) return true;
			Object o = v as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped)) result = mapped;
				return true;
			}
			Type t = v.GetType();
			// Every struct is copied by value here, while Unity copies only structs it can
			// serialize, such as ones marked Serializable.
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
			if (v is Delegate || depth > 6) return false;
			if (t.IsArray)
			{
				Array a = (Array)v;
				if (a.Rank != 1) return false;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					copy.SetValue(TryCopyValue(a.GetValue(i), t.GetElementType(), map, depth + 1, out e) ? e : a.GetValue(i), i);
				}
				result = copy;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v)
				{
					object e;
					list.Add(TryCopyValue(item, t.GetGenericArguments()[0], map, depth + 1, out e) ? e : item);
				}
				result = list;
				return true;
			}
			// The copy keeps the value's runtime type, while Unity serializes such a field by its
			// declared type, so a derived instance comes back as the base class.
			if (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType)
			{
				object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(Flags))
					{
						if (f.IsStatic || f.IsLiteral || Placeholders.NotSerialized(f)) continue;
						object e;
						if (TryCopyValue(f.GetValue(v), f.FieldType, map, depth + 1, out e)) f.SetValue(copy, e);
					}
				result = copy;
				return true;
			}
			return false;
		}
	}
}
