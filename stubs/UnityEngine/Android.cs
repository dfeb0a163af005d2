// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject): every call is
// recorded in StandIn.AndroidCalls and logged; java.io.File.exists answers for the real file.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal readonly string className;
		internal readonly object[] args;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			this.args = args;
			Record("new " + className + "(" + Describe(args) + ")");
		}

		internal static string Describe(object[] values) { return string.Join(", ", values.Select(v => v is AndroidJavaObject ? ((AndroidJavaObject)v).className : Convert.ToString(v))); }

		internal static void Record(string call)
		{
			StandIn.AndroidCalls.Add(call);
			Debug.Log("[android] " + call);
		}

		public void Call(string method, params object[] values) { Record(className + "." + method + "(" + Describe(values) + ")"); }

		/// <summary>
		/// Unlike Unity, which runs the Java method and converts its result, this gives default(T),
		/// or this same object for AndroidJavaObject; only java.io.File.exists is answered, from
		/// the local file system.
		/// </summary>
		public T Call<T>(string method, params object[] values)
		{
			Record(className + "." + method + "(" + Describe(values) + ")");
			if (className == "java.io.File" && method == "exists" && typeof(T) == typeof(bool)) return (T)(object)File.Exists(Convert.ToString(args[0]));
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)this;
			return default(T);
		}

		public T CallStatic<T>(string method, params object[] values)
		{
			Record(className + "." + method + "(" + Describe(values) + ")");
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(method + " result", values);
			return default(T);
		}

		/// <summary>A static field reads as its own name.</summary>
		public T GetStatic<T>(string field)
		{
			if (typeof(T) == typeof(string)) return (T)(object)field;
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + field);
			return default(T);
		}

	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
