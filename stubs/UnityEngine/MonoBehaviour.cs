// Stand-in for the game engine: MonoBehaviour, the base of every game script. Its lifecycle
// methods (Awake, OnEnable, Start, Update, ...) are found by name and called by EngineHost's frame
// loop; it runs coroutines and timed Invokes.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;

		public bool useGUILayout { get; set; } = true;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		// ---- coroutines ----

		/// <summary>Runs the routine at once up to its first yield, then once a frame as its yields allow.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.FindMethod(GetType(), methodName, value);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
				return null;
			}
			object result = EngineHost.Call(this, m, Messages.Args(m, value));
			IEnumerator routine = result as IEnumerator;
			return routine == null ? null : Coroutines.Start(this, routine, methodName);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.m_methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.m_root == routine); }
		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }
		public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }

		// ---- invokes (game time) ----

		public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Invokes.Add(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Invokes.Cancel(this, null); }
		public void CancelInvoke(string methodName) { Invokes.Cancel(this, methodName); }
		public bool IsInvoking() { return Invokes.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Invokes.IsInvoking(this, methodName); }
	}
}
