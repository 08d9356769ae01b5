// Stand-in for the game engine: GameObject, a named node carrying components (the first is its
// Transform), with active state, tag, layer, lookup by name/path/tag and messages by method name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_activeCached;      // activeInHierarchy as last seen by the activation pass
		internal bool m_isAsset;           // a prefab template from Resources.Load: never in the scene
		internal bool m_dontDestroyOnLoad;
		internal bool m_placeholder;       // see EngineHost.MarkPlaceholder
		internal int m_placeholderDepth;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!EngineHost.s_creatingAsset) EngineHost.Register(this);
			else m_isAsset = true;
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }

		public string tag
		{
			get { return m_tag; }
			// Any string is stored as the tag here, unlike Unity, which throws for a tag that is
			// not defined in the tag manager.
			set { m_tag = value; }
		}

		/// <summary>
		/// Any integer is kept as the layer here, whereas Unity accepts only layers 0 to 31 and
		/// logs an error for others.
		/// </summary>
		public int layer { get; set; }

		public bool CompareTag(string tag)
		{
			// An undefined tag simply compares unequal in this stub, whereas Unity logs an error
			// for it.
			return m_tag == tag;
		}

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || m_isAsset || !m_activeSelf) return false;
				Transform p = m_transform.m_parent;
				return ReferenceEquals(p, null) || p.m_gameObject.activeInHierarchy;
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_destroyed || m_activeSelf == value) return;
			m_activeSelf = value;
			EngineHost.RefreshActivation(this);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string className)
		{
			Type t = EngineHost.FindType(className);
			if (t == null)
			{
				Debug.LogError("AddComponent: no component class named " + className);
				return null;
			}
			return AddComponent(t);
		}

		public Component AddComponent(Type componentType)
		{
			if (m_destroyed) return null;
			foreach (object a in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent r = (RequireComponent)a;
				foreach (Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (need != null && FindComponent(need) == null && EngineHost.ConcreteType(need) != null) AddComponent(EngineHost.ConcreteType(need));
			}
			if (componentType == typeof(Transform)) return m_transform;
			Component c = (Component)EngineHost.Construct(componentType);
			c.m_gameObject = this;
			m_components.Add(c);
			if (m_placeholder) { c.OnPlaceholder(); Placeholders.FillFields(c, m_placeholderDepth); }
			EngineHost.ComponentAdded(c);
			return c;
		}

		// Finds a component without the placeholder rule.
		internal Component FindComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			// On a placeholder object a missing component is created here and returned, unlike
			// Unity, whose GetComponent returns null when the object lacks that component.
			if (c == null && m_placeholder && !m_destroyed)
			{
				Type concrete = EngineHost.ConcreteType(type);
				if (concrete != null) c = AddComponent(concrete);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && c.GetType().Name == type) return c;
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			var list = new List<Component>();
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		public T[] GetComponents<T>()
		{
			return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);
		}

		public Component GetComponentInChildren(Type type)
		{
			if (activeInHierarchy || m_isAsset)
			{
				Component c = FindComponent(type);
				if (c != null) return c;
			}
			foreach (Transform child in m_transform.m_children.ToArray())
			{
				if (!child.m_gameObject.m_activeSelf) continue;
				Component c = child.m_gameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var list = new List<Component>();
			CollectInChildren(type, includeInactive, list);
			return list.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		void CollectInChildren(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !m_activeSelf) return;
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
			foreach (Transform child in m_transform.m_children.ToArray())
				child.m_gameObject.CollectInChildren(type, includeInactive, list);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.m_parent)
			{
				Component c = t.m_gameObject.FindComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			return (T)(object)GetComponentInParent(typeof(T));
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.m_parent)
			{
				if (!includeInactive && !t.m_gameObject.activeInHierarchy) continue;
				list.AddRange(t.m_gameObject.GetComponents<T>());
			}
			return list.ToArray();
		}

		// ---- Unity 4 shortcut properties ----
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		// ---- messages ----

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Messages.Send(this, methodName, value, true) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool any = false;
			foreach (Transform t in m_transform.SelfAndDescendants())
				if (ReferenceEquals(t, m_transform) || t.m_gameObject.activeInHierarchy)
					any |= Messages.Send(t.m_gameObject, methodName, parameter, true);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.m_parent)
				any |= Messages.Send(t.m_gameObject, methodName, value, true);
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

		// ---- lookup ----

		/// <summary>An active object by name, or by path "A/B" (a leading "/" means A is a root object).</summary>
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in EngineHost.AllGameObjects())
			{
				if (go.name != parts[0] || !go.activeInHierarchy) continue;
				if (rooted && !ReferenceEquals(go.m_transform.m_parent, null)) continue;
				Transform t = go.m_transform;
				for (int i = 1; i < parts.Length && !ReferenceEquals(t, null); i++)
					t = t.FindActiveChild(parts[i]);
				if (!ReferenceEquals(t, null) && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, and FindGameObjectWithTag gives
		/// null, unlike Unity, which throws for it.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in EngineHost.AllGameObjects())
				if (go.m_tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}
}
