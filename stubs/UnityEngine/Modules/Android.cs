// Stand-in for the engine's Java bridge (UnityEngine): AndroidJavaObject, AndroidJavaClass. There is no
// Java side off the device: a call that asks for a Java object gets a blank one, the installed package's
// version name is the stand-in's own setting, and every other call does nothing and returns its type's default.
using System;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		public T Get<T>(string fieldName) { return Answer<T>(fieldName); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }
		public void Dispose() { }

		// stand-in only: the version name of the installed package
		public static string PackageVersionName = "1.0.0";

		static T Answer<T>(string name)
		{
			object value = null;
			if (typeof(T) == typeof(AndroidJavaObject)) value = new AndroidJavaObject();
			else if (name == "versionName") value = PackageVersionName;
			return value is T ? (T)value : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
