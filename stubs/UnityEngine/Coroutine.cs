// Stand-in for the game engine: coroutines and what they may yield. A coroutine runs at once up to
// its first yield; after that EngineHost resumes it once a frame (after Update) when its yield is
// satisfied, in the order of the coroutines' last yields: null or anything unknown waits one frame,
// WaitForSeconds waits game time, WaitForEndOfFrame waits for the end of the frame, a nested
// IEnumerator runs inside it, a Coroutine waits for that coroutine, and an object with a bool isDone
// (WWW, AsyncOperation) waits until it is true. A coroutine stops when its behaviour is destroyed or its object is deactivated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_root;
		internal string m_methodName;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		// what the coroutine waits for
		internal int m_waitFrame;
		internal double m_waitUntil = -1;
		internal bool m_endOfFrame;
		internal Coroutine m_waitCoroutine;
		internal object m_waitIsDone;
		internal PropertyInfo m_isDoneProperty;

		internal Coroutine() { }
	}

	/// <summary>A scene load started by Application.LoadLevelAsync; done on a later frame.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;

		public bool isDone { get { return m_isDone; } }
		public float progress { get { return m_isDone ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> s_running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + (owner ? owner.name : "") + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_owner = owner, m_root = routine, m_methodName = methodName };
			c.m_stack.Push(routine);
			Advance(c);
			if (!c.m_done) s_running.Add(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_running)
				if (ReferenceEquals(c.m_owner, owner) && !c.m_done && match(c)) c.m_done = true;
		}

		// Runs the coroutine until it yields something to wait for, or ends.
		static void Advance(Coroutine c)
		{
			c.m_waitUntil = -1;
			c.m_endOfFrame = false;
			c.m_waitCoroutine = null;
			c.m_waitIsDone = null;
			c.m_isDoneProperty = null;
			while (!c.m_done)
			{
				IEnumerator top = c.m_stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					EngineHost.ReportException(e);
					c.m_done = true;
					return;
				}
				if (c.m_done) return;
				if (!moved)
				{
					c.m_stack.Pop();
					if (c.m_stack.Count == 0) c.m_done = true;
					continue;
				}
				object y = top.Current;
				c.m_waitFrame = Time.frameCount;
				if (y is IEnumerator)
				{
					c.m_stack.Push((IEnumerator)y);
					continue;
				}
				if (y is WaitForSeconds) c.m_waitUntil = EngineHost.s_time + ((WaitForSeconds)y).m_Seconds;
				else if (y is WaitForEndOfFrame) c.m_endOfFrame = true;
				else if (y is Coroutine) c.m_waitCoroutine = (Coroutine)y;
				else if (y != null)
				{
					PropertyInfo p = y.GetType().GetProperty("isDone", BindingFlags.Public | BindingFlags.Instance);
					if (p != null && p.PropertyType == typeof(bool))
					{
						c.m_waitIsDone = y;
						c.m_isDoneProperty = p;
					}
				}
				return;
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			if (c.m_endOfFrame) return endOfFrame;
			if (endOfFrame || c.m_waitFrame >= Time.frameCount) return false;
			if (c.m_waitUntil >= 0) return EngineHost.s_time >= c.m_waitUntil - 1e-6;
			if (c.m_waitCoroutine != null) return c.m_waitCoroutine.m_done;
			if (c.m_waitIsDone != null)
			{
				try { return (bool)c.m_isDoneProperty.GetValue(c.m_waitIsDone); }
				catch (Exception e) { EngineHost.ReportException(e); return true; }
			}
			return true;
		}

		/// <summary>Resumes every coroutine whose wait is over (endOfFrame: the WaitForEndOfFrame ones).</summary>
		internal static void Step(bool endOfFrame)
		{
			foreach (Coroutine c in s_running.ToArray())
			{
				if (c.m_done) continue;
				if (!c.m_owner || !c.m_owner.gameObject.activeInHierarchy) { c.m_done = true; continue; }
				if (!Ready(c, endOfFrame)) continue;
				Advance(c);
				// as in the engine, coroutines resume in the order of their last yield
				s_running.Remove(c);
				s_running.Add(c);
			}
			s_running.RemoveAll(c => c.m_done);
		}
	}
}
