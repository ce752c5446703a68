// Stand-in for NGUI's EventDelegate: a target method called by name, or a callback.
// A method with one parameter gets the delegate's argument: an object (GameObject, or its component of the
// parameter's type) or a text (string, number or enum), as NGUI's inspector parameters give it.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Object mArgObject;
	[SerializeField] string mArg;
	Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }

	public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCallback = null; } }
	public string methodName { get { return mMethodName; } set { mMethodName = value; mCallback = null; } }
	public Object argObject { get { return mArgObject; } set { mArgObject = value; mCallback = null; } }
	public string arg { get { return mArg; } set { mArg = value; mCallback = null; } }

	public bool Execute()
	{
		if (mCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
		{
			for (System.Type t = mTarget.GetType(); t != null && mCallback == null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				MonoBehaviour tg = mTarget;
				if (m != null) mCallback = m.ReturnType == typeof(void) ? (Callback)m.CreateDelegate(typeof(Callback), tg) : () => m.Invoke(tg, null);
				else if ((m = System.Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), x => x.Name == mMethodName && x.GetParameters().Length == 1)) != null)
				{
					MethodInfo one = m;
					// Methods with two or more parameters are never matched in this stub, because
					// it keeps a single argObject and arg. NGUI's EventDelegate keeps a list of
					// parameters and can call a method with several of them.
					mCallback = () => one.Invoke(tg, new object[] { Argument(one.GetParameters()[0].ParameterType) });
				}
			}
		}
		if (mCallback == null) return false;
		if ((object)mTarget != null && !mTarget) return false;
		mCallback();
		return true;
	}

	object Argument(System.Type type)
	{
		GameObject go = mArgObject as GameObject ?? (mArgObject is Component c ? c.gameObject : null);
		if (type == typeof(GameObject)) return go;
		if (typeof(Component).IsAssignableFrom(type)) return go != null ? go.GetComponent(type) : null;
		if (type == typeof(string)) return mArg;
		if (type.IsEnum) return System.Enum.Parse(type, mArg, true);
		return System.Convert.ChangeType(mArg, type, System.Globalization.CultureInfo.InvariantCulture);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
			if (del != null) del.Execute();
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = list.Find(d => d != null && callback != null && (d.mCallback == callback || (object)d.mTarget == callback.Target && d.mMethodName == callback.Method.Name));
		if (del == null) list.Add(del = new EventDelegate(callback));
		return del;
	}
}
