// Stand-in for the game engine: UnityEngine.AndroidJavaObject and AndroidJavaClass, calls into Java on
// Android. This is not Android: a Call/CallStatic prints the class, the method and the arguments, and
// returns the default value, except that an object asked for (Call/CallStatic/GetStatic of
// AndroidJavaObject) is a new blank one, named after the class and member it came from.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string m_className;

		public AndroidJavaObject(string className, params object[] args) { m_className = className; }

		T Default<T>(string member)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(m_className + "." + member);
			return default(T);
		}

		T Print<T>(string methodName, object[] args)
		{
			Debug.Log(m_className + "." + methodName + (args.Length > 0 ? " " + string.Join(" ", args) : ""));
			return Default<T>(methodName);
		}

		public void Call(string methodName, params object[] args) { Print<object>(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Print<T>(methodName, args); }
		public void CallStatic(string methodName, params object[] args) { Print<object>(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Print<T>(methodName, args); }
		public T GetStatic<T>(string fieldName) { return Default<T>(fieldName); }

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
