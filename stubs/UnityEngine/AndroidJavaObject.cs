// Stand-in for the game engine: UnityEngine.AndroidJavaObject and AndroidJavaClass, calls into Java on
// Android. This is not Android: calls do nothing and return the default value, except that an object
// asked for (Call/CallStatic/GetStatic of AndroidJavaObject) is a new blank one, whose calls again do nothing.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }

		static T Default<T>()
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("");
			return default(T);
		}

		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Default<T>(); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return Default<T>(); }
		public T GetStatic<T>(string fieldName) { return Default<T>(); }

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
