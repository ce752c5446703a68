// Stand-in for NGUI's EventDelegate: a target method called by name, or a callback.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }

	public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCallback = null; } }
	public string methodName { get { return mMethodName; } set { mMethodName = value; mCallback = null; } }

	public bool Execute()
	{
		if (mCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
		{
			for (System.Type t = mTarget.GetType(); t != null && mCallback == null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				MonoBehaviour tg = mTarget;
				if (m != null) mCallback = m.ReturnType == typeof(void) ? (Callback)m.CreateDelegate(typeof(Callback), tg) : () => m.Invoke(tg, null);
			}
		}
		if (mCallback == null) return false;
		if ((object)mTarget != null && !mTarget) return false;
		mCallback();
		return true;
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
		EventDelegate del = list.Find(d => d != null && callback != null && d.mCallback == callback);
		if (del == null) list.Add(del = new EventDelegate(callback));
		return del;
	}
}
