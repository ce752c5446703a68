// Stand-in for Unity's Java bridge (AndroidJavaClass/Object): on the desktop there is no Java side. A call that returns a Java object
// returns a stand-in object of that name (so the call chains of the game run), other calls return defaults, and calls that return
// nothing are written to the log as the device's side of them (a toast's text, a notification).
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public string className { get; }
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Call(string methodName, params object[] args) => Show(methodName, args);
		public T Call<T>(string methodName, params object[] args) => Returned<T>(methodName);
		public void CallStatic(string methodName, params object[] args) => Show(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args) => Returned<T>(methodName);
		public T Get<T>(string fieldName) => Returned<T>(fieldName);
		public void Set<T>(string fieldName, T val) { }
		public T GetStatic<T>(string fieldName) => Returned<T>(fieldName);
		public void SetStatic<T>(string fieldName, T val) { }
		public void Dispose() { }

		T Returned<T>(string name) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + name) : default;
		void Show(string methodName, object[] args) =>
			Debug.Log("Android " + className + "." + methodName + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a is AndroidJavaObject o ? o.className : a is string s ? "\"" + s + "\"" : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture))) + ")");
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
