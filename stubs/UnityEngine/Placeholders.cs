// Stand-in for the game engine: the placeholder rule standing in for missing prefab and scene
// content. When a component is added to a placeholder object (a prefab from Resources.Load, an
// object made by EngineHost.CreatePlaceholder or marked by EngineHost.MarkPlaceholder, and the blank
// children made here), every null field that the editor would have set (public and not
// [NonSerialized], or [SerializeField]) declared by a game class is filled before Awake:
//   - a GameObject or component field: a new blank child object named after the field, carrying
//     that component (Collider: a BoxCollider, Renderer: a MeshRenderer; abstract classes stay null);
//   - an array of those: EngineHost.PlaceholderArrayLength blank elements (children "field0", ...),
//     or the count given in EngineHost.PlaceholderFieldCounts["Class.field"]; a field listed there
//     with 0 (array or not) is left null;
//   - an asset field (AudioClip, Texture, Material, Mesh, ...): a blank asset named after the field;
//   - an array or List of a plain [Serializable] game class holding GameObject or component fields:
//     as many new objects as for an array, their GameObject, component and asset fields made by the
//     rules above.
// The blank children are placeholders too, to EngineHost.PlaceholderDepth levels below the object
// where the filling started; deeper children are left blank. Fields declared by the stand-in
// libraries (UnityEngine, the plugins) are not filled. GameObject.GetComponent of a component that a
// placeholder lacks adds a blank one. An object the scripts put under a placeholder becomes one too
// (Transform.SetParent), as a child of a prefab would be.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		internal static readonly Dictionary<string, int> s_fieldCounts = new Dictionary<string, int>();

		internal static void PlaceholderFieldCountsReset()
		{
			s_fieldCounts.Clear();
		}

		internal static bool IsLibraryType(Type t)
		{
			string asm = t.Assembly.GetName().Name;
			return asm == "UnityEngine" || asm == "Assembly-CSharp-firstpass";
		}

		/// <summary>The fields the editor would serialize, declared by classes below MonoBehaviour.</summary>
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(flags))
					if (IsSerialized(f)) yield return f;
		}

#pragma warning disable SYSLIB0050
		internal static bool NotSerialized(FieldInfo f)
		{
			return f.IsNotSerialized;
		}
#pragma warning restore SYSLIB0050

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || Placeholders.NotSerialized(f)) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		internal static void FillFields(Component c, int depth)
		{
			if (depth >= EngineHost.PlaceholderDepth) return;
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				if (IsLibraryType(f.DeclaringType) || f.GetValue(c) != null) continue;
				int count;
				bool counted = s_fieldCounts.TryGetValue(f.DeclaringType.Name + "." + f.Name, out count);
				Type ft = f.FieldType;
				object value = null;
				Type pt = PlainElementType(ft);
				if (pt != null)
				{
					if (!counted) count = EngineHost.PlaceholderArrayLength;
					if (count <= 0) continue;
					System.Collections.IList list = ft.IsArray ? (System.Collections.IList)Array.CreateInstance(pt, count) : (System.Collections.IList)Activator.CreateInstance(ft);
					for (int i = 0; i < count; i++)
					{
						object item = MakePlain(pt, f.Name + i, c.gameObject, depth);
						if (ft.IsArray) list[i] = item; else list.Add(item);
					}
					value = list;
				}
				else if (ft.IsArray && ft.GetArrayRank() == 1)
				{
					Type et = ft.GetElementType();
					if (!counted) count = EngineHost.PlaceholderArrayLength;
					if (count <= 0 || !CanMake(et)) continue;
					Array a = Array.CreateInstance(et, count);
					for (int i = 0; i < count; i++) a.SetValue(Make(et, f.Name + i, c.gameObject, depth), i);
					value = a;
				}
				else
				{
					if ((counted && count <= 0) || !CanMake(ft)) continue;
					value = Make(ft, f.Name, c.gameObject, depth);
				}
				if (value != null) f.SetValue(c, value);
			}
		}

		// The element type of an array or List<T> of a plain [Serializable] game class that holds
		// objects or components (not mere data), else null.
		static Type PlainElementType(Type t)
		{
			Type et = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType()
				: t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (et == null || !et.IsClass || typeof(Object).IsAssignableFrom(et) || IsLibraryType(et)) return null;
			if (!et.IsSerializable || et.GetConstructor(Type.EmptyTypes) == null) return null;
			foreach (FieldInfo m in et.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (IsSerialized(m) && (m.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(m.FieldType))) return et;
			return null;
		}

		// A new plain object whose GameObject, component and asset fields are made as above, named
		// "<field><index>.<member>".
		static object MakePlain(Type t, string name, GameObject owner, int depth)
		{
			object o = Activator.CreateInstance(t);
			foreach (FieldInfo m in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (IsSerialized(m) && m.GetValue(o) == null && CanMake(m.FieldType))
					m.SetValue(o, Make(m.FieldType, name + "." + m.Name, owner, depth));
			return o;
		}

		static bool CanMake(Type t)
		{
			if (t == typeof(GameObject) || t == typeof(Transform)) return true;
			if (typeof(Component).IsAssignableFrom(t)) return EngineHost.ConcreteType(t) != null;
			return typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null;
		}

		static object Make(Type t, string name, GameObject owner, int depth)
		{
			if (!typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t))
			{
				var asset = (Object)Activator.CreateInstance(t);
				asset.name = name;
				return asset;
			}
			GameObject child = EngineHost.NewChild(name, owner);
			child.m_placeholder = true;
			child.m_placeholderDepth = depth + 1;
			if (t == typeof(GameObject)) return child;
			if (t == typeof(Transform)) return child.transform;
			return child.AddComponent(EngineHost.ConcreteType(t));
		}
	}
}
