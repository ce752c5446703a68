// Stand-in for UnityEngine.Object: names, Unity's "destroyed equals null", Instantiate, Destroy, DontDestroyOnLoad, FindObject(s)OfType.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Objects here count as null once destroyed, because ==, Equals and the bool conversion all
	/// check the destroyed flag. Destroy queues the object in EngineLoop for later removal, and
	/// DestroyImmediate removes it at once.
	/// </summary>
	public class Object
	{
		static int nextId;
		internal int instanceId = ++nextId;
		internal bool destroyed, destroyPending;
		string _name = "";
		public HideFlags hideFlags;

		public virtual string name { get => _name; set => _name = value ?? ""; }
		public int GetInstanceID() => instanceId;
		internal Object CloneRaw() { var o = (Object)MemberwiseClone(); o.instanceId = ++nextId; o.destroyed = o.destroyPending = false; return o; }
		public override string ToString() => $"{name} ({GetType().Name})";

		internal static bool Alive(Object o) => (object)o != null && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null) return !Alive(b);
			if ((object)b == null) return !Alive(a);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && !Alive(this);
		public override int GetHashCode() => instanceId;

		public static Object Instantiate(Object original) => Cloner.Clone(original, null, false);
		public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Clone(original, parent, instantiateInWorldSpace);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, false, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Clone(original, parent, false, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Clone(original, parent, worldPositionStays);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, false, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, position, rotation);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (!Alive(obj) || obj.destroyPending) return;
			if (t > 0) { EngineLoop.delayedDestroys.Add((obj, Time.time + t)); return; }
			obj.destroyPending = true;
			EngineLoop.pendingDestroys.Add(obj);
		}
		public static void DestroyObject(Object obj) => Destroy(obj, 0f);
		public static void DestroyObject(Object obj, float t) => Destroy(obj, t);
		public static void DestroyImmediate(Object obj) => EngineLoop.DestroyNow(obj);
		/// <summary>
		/// allowDestroyingAssets is ignored: Unity refuses to destroy an asset unless it is true,
		/// while here the object is always destroyed.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => EngineLoop.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (!Alive(go)) return;
			// Unity warns and does nothing when the target is not a root object, but here the root
			// of its hierarchy is marked instead.
			go.transform.root.gameObject.dontDestroy = true;
		}

		static IEnumerable<Component> Live(Type type) => EngineLoop.AllObjects().Where(g => g.activeInHierarchy)
			.SelectMany(g => g.components).Where(c => Alive(c) && type.IsInstanceOfType(c));
		public static Object FindObjectOfType(Type type) => type == typeof(GameObject) ? EngineLoop.AllObjects().FirstOrDefault(g => g.activeInHierarchy) : Live(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type) => type == typeof(GameObject) ? EngineLoop.AllObjects().Where(g => g.activeInHierarchy).ToArray<Object>() : Live(type).ToArray<Object>();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
}
