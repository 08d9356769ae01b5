// Stand-in for the game engine: the engine's run loop and object registry, with the small public
// host API the player (and tests) drive it through:
//   RegisterScene(name, builder)  a scene is a builder method that creates its root objects;
//   LoadScene(name)               loads a scene at once (Application.LoadLevel waits for the frame end);
//   Step()                        runs one frame of FrameSeconds (1/30 s) game time;
//   Run(seconds)                  runs frames for that much game time, paced to real time / Speed;
//   Speed, QuitRequested, Exceptions, SendApplicationPause, GetRootObjects, Reset;
//   CreatePlaceholder / MarkPlaceholder, PrefabComponents, PrefabWiring, PlaceholderArrayLength,
//   PlaceholderFieldCounts, PlaceholderDepth, ResourcesFolder: see Placeholders.cs and Resources.cs.
// A frame: Start of new scripts, FixedUpdate (one per 1/30 s of scaled time, with rigid bodies and
// trigger checks), Update, coroutines, Invokes, animations, LateUpdate, end-of-frame coroutines,
// due Destroys, then a pending scene load. Time, including Time.realtimeSinceStartup, advances by
// whole frames, so game-time and "real-time" checks agree at any Speed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>Game time of one frame, in seconds (before Time.timeScale).</summary>
		public const float FrameSeconds = 1f / 30f;

		/// <summary>How many times faster than real time Run paces frames; 0 or less: no pacing.</summary>
		public static float Speed = 1f;

		/// <summary>Set by Application.Quit; Run stops and Step does nothing while it is set.</summary>
		public static bool QuitRequested;

		/// <summary>Exceptions thrown by script methods (they are also logged; the frame goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>Prefab path -> component class names it carries, where they are not named like the prefab.</summary>
		public static readonly Dictionary<string, string[]> PrefabComponents = new Dictionary<string, string[]>();

		/// <summary>Prefab path -> the host's wiring of references the editor set between the prefab's own
		/// objects; run once on the blank prefab after its components are added.</summary>
		public static readonly Dictionary<string, Action<GameObject>> PrefabWiring = new Dictionary<string, Action<GameObject>>();

		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly List<string> s_sceneOrder = new List<string>();

		internal static readonly List<GameObject> s_gameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static readonly List<Component> s_physical = new List<Component>();   // Animation, Rigidbody, Collider
		internal static bool s_creatingAsset;
		static int s_suspend;
		static readonly List<(Object obj, double due)> s_destroyQueue = new List<(Object, double)>();
		static string s_pendingScene;
		static AsyncOperation s_pendingOperation;
		static readonly List<AsyncOperation> s_waitingOperations = new List<AsyncOperation>();
		internal static string s_loadedLevelName = "";
		internal static int s_loadedLevel = -1;

		internal static double s_time, s_unscaledTime, s_fixedAccumulator;
		internal static float s_deltaTime, s_timeScale = 1f, s_fixedDeltaTime = FrameSeconds;
		internal static int s_frameCount;

		// ---- host API ----

		public static void RegisterScene(string name, Action builder)
		{
			if (!s_scenes.ContainsKey(name)) s_sceneOrder.Add(name);
			s_scenes[name] = builder;
		}

		/// <summary>Loads a scene at once: unloads the current one, builds the new one, wakes it.</summary>
		public static void LoadScene(string name)
		{
			DoLoadScene(name);
		}

		internal static int SceneIndex(string name)
		{
			return s_sceneOrder.IndexOf(name);
		}

		internal static string SceneName(int index)
		{
			return index >= 0 && index < s_sceneOrder.Count ? s_sceneOrder[index] : null;
		}

		internal static AsyncOperation RequestScene(string name)
		{
			s_pendingScene = name;
			s_pendingOperation = new AsyncOperation();
			return s_pendingOperation;
		}

		/// <summary>Runs frames for that much game time, paced to real time divided by Speed.</summary>
		public static void Run(float gameSeconds)
		{
			int frames = (int)Math.Round(gameSeconds / FrameSeconds);
			var clock = Stopwatch.StartNew();
			for (int i = 0; i < frames && !QuitRequested; i++)
			{
				Step();
				if (Speed > 0f)
				{
					double wait = (i + 1) * FrameSeconds / Speed - clock.Elapsed.TotalSeconds;
					if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
				}
			}
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			if (QuitRequested) return;
			s_frameCount++;
			s_deltaTime = FrameSeconds * s_timeScale;
			s_time += s_deltaTime;
			s_unscaledTime += FrameSeconds;

			// async operations finished at the end of the last frame are seen as done from now on
			foreach (AsyncOperation op in s_waitingOperations) op.m_isDone = true;
			s_waitingOperations.Clear();

			RunStarts();
			s_fixedAccumulator += s_deltaTime;
			while (s_fixedDeltaTime > 0f && s_fixedAccumulator >= s_fixedDeltaTime - 1e-6)
			{
				s_fixedAccumulator -= s_fixedDeltaTime;
				CallAll(Lifecycle.FixedUpdateName);
				Physics.Simulate(s_fixedDeltaTime);
			}
			RunStarts();
			CallAll(Lifecycle.UpdateName);
			Coroutines.Step(false);
			Invokes.Step();
			foreach (Component c in s_physical.ToArray())
				if (c is Animation && !c.m_destroyed) ((Animation)c).Tick(s_deltaTime);
			CallAll(Lifecycle.LateUpdateName);
			Coroutines.Step(true);
			ProcessDestroys();
			if (s_pendingScene != null)
			{
				string name = s_pendingScene;
				AsyncOperation op = s_pendingOperation;
				s_pendingScene = null;
				s_pendingOperation = null;
				DoLoadScene(name);
				s_waitingOperations.Add(op);
			}
		}

		/// <summary>Sends OnApplicationPause(paused) to every active script.</summary>
		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_destroyed || !mb.gameObject.activeInHierarchy) continue;
				MethodInfo m = Lifecycle.Of(mb.GetType()).OnApplicationPause;
				if (m != null) Call(mb, m, new object[] { paused });
			}
		}

		/// <summary>Every root object of the scene (active or not), in creation order.</summary>
		public static GameObject[] GetRootObjects()
		{
			return s_gameObjects.FindAll(g => !g.m_destroyed && ReferenceEquals(g.m_transform.m_parent, null)).ToArray();
		}

		/// <summary>Destroys everything (kept objects too) and puts time, scenes and settings back to the start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in GetRootObjects()) DestroyGameObject(go);
			s_gameObjects.Clear();
			s_behaviours.Clear();
			s_physical.Clear();
			Coroutines.s_running.Clear();
			Invokes.Clear();
			s_destroyQueue.Clear();
			s_waitingOperations.Clear();
			s_pendingScene = null;
			s_pendingOperation = null;
			s_scenes.Clear();
			s_sceneOrder.Clear();
			s_loadedLevelName = "";
			s_loadedLevel = -1;
			s_time = s_unscaledTime = s_fixedAccumulator = 0;
			s_deltaTime = 0f;
			s_timeScale = 1f;
			s_fixedDeltaTime = FrameSeconds;
			s_frameCount = 0;
			s_suspend = 0;
			QuitRequested = false;
			Exceptions.Clear();
			PrefabComponents.Clear();
			PrefabWiring.Clear();
			Placeholders.PlaceholderFieldCountsReset();
			Resources.ClearCache();
			Input.Reset();
		}

		// ---- placeholders (see Placeholders.cs) ----

		/// <summary>Number of blank elements put into a null array field of a placeholder.</summary>
		public static int PlaceholderArrayLength = 8;

		/// <summary>How many levels of blank children the placeholder rule makes below an object.</summary>
		public static int PlaceholderDepth = 3;

		/// <summary>"Class.field" -> element count when it is an array field; for any field 0 leaves it null.</summary>
		public static Dictionary<string, int> PlaceholderFieldCounts { get { return Placeholders.s_fieldCounts; } }

		/// <summary>A new scene object made as a placeholder, carrying the components (their fields filled).</summary>
		public static GameObject CreatePlaceholder(string name, Transform parent, params Type[] components)
		{
			var go = new GameObject(name);
			if (!ReferenceEquals(parent, null)) go.transform.SetParent(parent, false);
			MarkPlaceholder(go);
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		/// <summary>Makes an object a placeholder: components added later get their fields filled, and
		/// GetComponent of a missing component adds a blank one.</summary>
		public static void MarkPlaceholder(GameObject go)
		{
			go.m_placeholder = true;
			go.m_placeholderDepth = 0;
		}

		/// <summary>Folder holding the text assets for Resources.Load (default: env GAME_RESOURCES_DIR, else
		/// the nearest "src/Resources" above the program).</summary>
		public static string ResourcesFolder
		{
			get { return Resources.Folder; }
			set { Resources.Folder = value; }
		}

		// ---- registry ----

		internal static void Register(GameObject go)
		{
			s_gameObjects.Add(go);
			RefreshActivation(go);
		}

		internal static IEnumerable<GameObject> AllGameObjects()
		{
			foreach (GameObject go in s_gameObjects.ToArray())
				if (!go.m_destroyed) yield return go;
		}

		internal static GameObject NewChild(string name, GameObject parent)
		{
			bool old = s_creatingAsset;
			s_creatingAsset = parent.m_isAsset;
			var go = new GameObject(name);
			s_creatingAsset = old;
			go.m_transform.m_parent = parent.m_transform;
			parent.m_transform.m_children.Add(go.m_transform);
			RefreshActivation(go);
			return go;
		}

		static Dictionary<string, Type> s_componentTypes;
		static int s_indexedAssemblies;

		// A component class by name (or full name), over all loaded assemblies.
		internal static Type FindType(string name)
		{
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			Type found = null;
			if (s_componentTypes != null && s_componentTypes.TryGetValue(name, out found)) return found;
			if (s_componentTypes != null && s_indexedAssemblies == assemblies.Length) return null;
			s_componentTypes = new Dictionary<string, Type>();
			s_indexedAssemblies = assemblies.Length;
			foreach (Assembly a in assemblies)
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t == null || t.IsAbstract || !typeof(Component).IsAssignableFrom(t)) continue;
					if (!s_componentTypes.ContainsKey(t.Name)) s_componentTypes[t.Name] = t;
					if (t.FullName != null && !s_componentTypes.ContainsKey(t.FullName)) s_componentTypes[t.FullName] = t;
				}
			}
			return s_componentTypes.TryGetValue(name, out found) ? found : null;
		}

		/// <summary>The class to add for a wanted component type (null when none can be made).</summary>
		internal static Type ConcreteType(Type t)
		{
			if (t == typeof(Collider)) return typeof(BoxCollider);
			if (t == typeof(Renderer)) return typeof(MeshRenderer);
			if (t.IsInterface || t.IsAbstract || t.ContainsGenericParameters || !typeof(Component).IsAssignableFrom(t)) return null;
			if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
			return t;
		}

		/// <summary>A new instance: through its parameterless constructor, else its shortest one with default arguments.</summary>
		internal static object Construct(Type type)
		{
			ConstructorInfo best = null;
			foreach (ConstructorInfo c in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (best == null || c.GetParameters().Length < best.GetParameters().Length) best = c;
			if (best == null) return RuntimeHelpers.GetUninitializedObject(type);
			ParameterInfo[] ps = best.GetParameters();
			var args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				args[i] = ps[i].HasDefaultValue ? ps[i].DefaultValue : (ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null);
			try
			{
				return best.Invoke(args);
			}
			catch (TargetInvocationException e)
			{
				ReportException(e);
				return RuntimeHelpers.GetUninitializedObject(type);
			}
		}

		// ---- calling scripts ----

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				ReportException(e);
				return null;
			}
			catch (ArgumentException e)
			{
				ReportException(e);
				return null;
			}
		}

		internal static void ReportException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			if (Exceptions.Count < 1000) Exceptions.Add(e);
			Debug.LogException(e);
		}

		static void CallAll(string phase)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (!mb.m_started || !mb.m_enabled || mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) continue;
				MethodInfo m = Lifecycle.Of(mb.GetType()).Get(phase);
				if (m != null) Call(mb, m, null);
			}
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_started || !mb.m_enabled || mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) continue;
				mb.m_started = true;
				MethodInfo m = Lifecycle.Of(mb.GetType()).Start;
				if (m == null) continue;
				object result = Call(mb, m, null);
				if (result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
			}
		}

		// ---- activation ----

		internal static void ComponentAdded(Component c)
		{
			if (c is Animation || c is Rigidbody || c is Collider)
				if (!c.m_gameObject.m_isAsset) s_physical.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && s_suspend == 0 && c.m_gameObject.m_activeCached && c.m_gameObject.activeInHierarchy)
				Awaken(mb);
		}

		/// <summary>Brings the object's subtree in line with its active state: Awake/OnEnable or OnDisable.</summary>
		internal static void RefreshActivation(GameObject go)
		{
			if (s_suspend > 0 || go.m_destroyed) return;
			bool now = go.activeInHierarchy;
			if (now != go.m_activeCached)
			{
				go.m_activeCached = now;
				foreach (Component c in go.m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_destroyed) continue;
					if (now)
					{
						if (!go.m_activeCached || !go.activeInHierarchy) break;
						if (!mb.m_awoken) Awaken(mb);
						else if (mb.m_enabled) CallLifecycle(mb, Lifecycle.Of(mb.GetType()).OnEnable);
					}
					else if (mb.m_awoken)
					{
						if (mb.m_enabled) CallLifecycle(mb, Lifecycle.Of(mb.GetType()).OnDisable);
						mb.StopAllCoroutines();
					}
				}
			}
			foreach (Transform child in go.m_transform.m_children.ToArray())
				RefreshActivation(child.m_gameObject);
		}

		static void Awaken(MonoBehaviour mb)
		{
			mb.m_awoken = true;
			s_behaviours.Add(mb);
			Lifecycle l = Lifecycle.Of(mb.GetType());
			CallLifecycle(mb, l.Awake);
			if (mb.m_enabled && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy) CallLifecycle(mb, l.OnEnable);
		}

		static void CallLifecycle(MonoBehaviour mb, MethodInfo m)
		{
			if (m != null) Call(mb, m, null);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.m_awoken || mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) return;
			Lifecycle l = Lifecycle.Of(mb.GetType());
			CallLifecycle(mb, mb.m_enabled ? l.OnEnable : l.OnDisable);
		}

		// Runs f with activation held back (used while a scene or a clone is built), then wakes the objects.
		internal static void Suspended(Action f, Func<IEnumerable<GameObject>> toWake)
		{
			s_suspend++;
			try { f(); }
			finally { s_suspend--; }
			if (s_suspend == 0)
				foreach (GameObject go in toWake()) RefreshActivation(go);
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_destroyQueue.Add((obj, s_time + t));
		}

		static void ProcessDestroys()
		{
			if (s_destroyQueue.Count == 0) return;
			var due = s_destroyQueue.FindAll(d => d.due <= s_time + 1e-6);
			s_destroyQueue.RemoveAll(d => d.due <= s_time + 1e-6);
			foreach (var d in due) DestroyNow(d.obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			if (obj is GameObject) DestroyGameObject((GameObject)obj);
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component) DestroyComponent((Component)obj);
			else obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.m_awoken)
			{
				Lifecycle l = Lifecycle.Of(mb.GetType());
				if (mb.m_enabled && mb.m_gameObject.activeInHierarchy) CallLifecycle(mb, l.OnDisable);
				CallLifecycle(mb, l.OnDestroy);
			}
			if (mb != null)
			{
				mb.StopAllCoroutines();
				mb.CancelInvoke();
				s_behaviours.Remove(mb);
			}
			c.m_destroyed = true;
			c.m_gameObject.m_components.Remove(c);
			s_physical.Remove(c);
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.m_destroyed) return;
			var tree = new List<Transform>(go.m_transform.SelfAndDescendants());
			foreach (Transform t in tree)
			{
				GameObject g = t.m_gameObject;
				bool wasActive = g.m_activeCached && g.activeInHierarchy;
				g.m_activeCached = false;
				if (!wasActive) continue;
				foreach (Component c in g.m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.m_awoken && mb.m_enabled && !mb.m_destroyed) CallLifecycle(mb, Lifecycle.Of(mb.GetType()).OnDisable);
				}
			}
			foreach (Transform t in tree)
				foreach (Component c in t.m_gameObject.m_components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.m_awoken && !mb.m_destroyed) CallLifecycle(mb, Lifecycle.Of(mb.GetType()).OnDestroy);
				}
			if (!ReferenceEquals(go.m_transform.m_parent, null)) go.m_transform.m_parent.m_children.Remove(go.m_transform);
			foreach (Transform t in tree)
			{
				GameObject g = t.m_gameObject;
				foreach (Component c in g.m_components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
					{
						mb.StopAllCoroutines();
						mb.CancelInvoke();
						s_behaviours.Remove(mb);
					}
					c.m_destroyed = true;
					s_physical.Remove(c);
				}
				g.m_destroyed = true;
				s_gameObjects.Remove(g);
			}
		}

		// ---- scenes ----

		static void DoLoadScene(string name)
		{
			Action builder;
			if (name == null || !s_scenes.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			foreach (GameObject go in GetRootObjects())
				if (!go.m_dontDestroyOnLoad) DestroyGameObject(go);
			s_loadedLevelName = name;
			s_loadedLevel = SceneIndex(name);
			Suspended(() =>
			{
				try { builder(); }
				catch (Exception e) { ReportException(e); }
			}, GetRootObjects);
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) continue;
				MethodInfo m = Lifecycle.Of(mb.GetType()).OnLevelWasLoaded;
				if (m != null) Call(mb, m, new object[] { s_loadedLevel });
			}
		}
	}

	// The lifecycle methods of a script class, found by name (private too) and cached per class.
	internal sealed class Lifecycle
	{
		internal const string UpdateName = "Update", LateUpdateName = "LateUpdate", FixedUpdateName = "FixedUpdate";
		static readonly Dictionary<Type, Lifecycle> s_cache = new Dictionary<Type, Lifecycle>();

		internal MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy,
			OnLevelWasLoaded, OnApplicationPause, OnTriggerEnter, OnTriggerExit;

		internal static Lifecycle Of(Type type)
		{
			Lifecycle l;
			if (s_cache.TryGetValue(type, out l)) return l;
			l = new Lifecycle
			{
				Awake = Find(type, "Awake", null),
				OnEnable = Find(type, "OnEnable", null),
				Start = Find(type, "Start", null),
				Update = Find(type, UpdateName, null),
				LateUpdate = Find(type, LateUpdateName, null),
				FixedUpdate = Find(type, FixedUpdateName, null),
				OnDisable = Find(type, "OnDisable", null),
				OnDestroy = Find(type, "OnDestroy", null),
				OnLevelWasLoaded = Find(type, "OnLevelWasLoaded", typeof(int)),
				OnApplicationPause = Find(type, "OnApplicationPause", typeof(bool)),
				OnTriggerEnter = Find(type, "OnTriggerEnter", typeof(Collider)),
				OnTriggerExit = Find(type, "OnTriggerExit", typeof(Collider)),
			};
			s_cache[type] = l;
			return l;
		}

		internal MethodInfo Get(string phase)
		{
			return phase == UpdateName ? Update : phase == LateUpdateName ? LateUpdate : FixedUpdate;
		}

		static MethodInfo Find(Type type, string name, Type param)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					// A message method may leave out its parameter (e.g. OnApplicationPause()).
					if (ps.Length == 0 || (param != null && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(param)))
						return m;
				}
			return null;
		}
	}
}
