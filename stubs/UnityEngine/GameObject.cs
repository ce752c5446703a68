// Stand-in for UnityEngine.GameObject and Component: active state, components ([RequireComponent]), lookups and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true, dontDestroy, dormant;
		internal string sceneName;
		Transform _transform;
		/// <summary>
		/// Any int is accepted in this stub, unlike Unity, which rejects layers outside 0 to 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is accepted in this stub, unlike Unity, which throws when the tag is not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			_transform = new Transform(); Attach(_transform);
			var building = SceneManagement.SceneManager.building;
			if (building != null) { dormant = true; building.Add(this); }
			sceneName = SceneManagement.SceneManager.activeSceneName;
			EngineLoop.roots.Add(this);
			if (components != null) foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool dormant) : this(name) { this.dormant = dormant; }
		internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

		public Transform transform => _transform;
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfField;
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		public bool activeInHierarchy
		{
			get
			{
				for (var g = this; ; g = g._transform.parent.gameObject)
				{
					if (g.destroyed || !g.activeSelfField) return false;
					if ((object)g._transform.parent == null) return !g.dormant;
				}
			}
		}
		public bool isStatic;
		public SceneManagement.Scene scene => new SceneManagement.Scene(transform.root.gameObject.sceneName);
		/// <summary>
		/// Only compares strings in this stub, unlike Unity, which logs an error for a tag that is
		/// not defined.
		/// </summary>
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (destroyed || activeSelfField == value) return;
			bool was = activeInHierarchy;
			activeSelfField = value;
			Lifecycle.Changed(this, was);
		}
		public void SetActiveRecursively(bool state) { SetActive(state); foreach (Transform c in transform) c.gameObject.SetActiveRecursively(state); }

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (destroyed || type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) return null;
			if (type == typeof(Transform)) return _transform;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var need in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (need != null && !need.IsAbstract && GetComponent(need) == null) AddComponent(need);
			// [DisallowMultipleComponent] is not checked in this stub, so a second copy is always
			// added, unlike Unity, which refuses it.
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Lifecycle.Added(c);
			return c;
		}
		public Component AddComponent(string className) => AddComponent(TypeFinder.Find(className));

		public Component GetComponent(Type type) => components.FirstOrDefault(c => Alive(c) && type.IsInstanceOfType(c));
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(string type) { var t = TypeFinder.Find(type); return t == null ? null : GetComponent(t); }
		public Component[] GetComponents(Type type) => components.Where(c => Alive(c) && type.IsInstanceOfType(c)).ToArray();
		public T[] GetComponents<T>() => components.Where(c => Alive(c) && c is T).Cast<T>().ToArray();
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

		internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var ch in _transform.children.ToArray())
				foreach (var g in ch.gameObject.SelfAndDescendants(includeInactive)) yield return g;
		}
		internal IEnumerable<GameObject> SelfAndAncestors(bool includeInactive)
		{
			for (var t = _transform; (object)t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy) yield return t.gameObject;
		}
		public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
		public Component GetComponentInChildren(Type type, bool includeInactive) => SelfAndDescendants(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => (object)c != null);
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) => SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
		public Component GetComponentInParent(Type type) => GetComponentInParent(type, false);
		public Component GetComponentInParent(Type type, bool includeInactive) => SelfAndAncestors(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => (object)c != null);
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T), false);
		public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
		public Component[] GetComponentsInParent(Type type, bool includeInactive = false) => SelfAndAncestors(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
		public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
		public T[] GetComponentsInParent<T>(bool includeInactive) => SelfAndAncestors(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Messages.Send(new[] { this }, methodName, value, options);
		public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, object value) => SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => Messages.Send(SelfAndAncestors(false).ToArray(), methodName, value, options);
		public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => Messages.Send(SelfAndDescendants(false).ToArray(), methodName, parameter, options);

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains('/'))
			{
				string path = name.TrimStart('/'); int i = path.IndexOf('/');
				foreach (var r in EngineLoop.LiveRoots())
					if (r.activeInHierarchy && r.name == (i < 0 ? path : path.Substring(0, i)))
					{
						if (i < 0) return r;
						var t = r.transform.Find(path.Substring(i + 1));
						if (Alive(t) && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return EngineLoop.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		/// <summary>
		/// A tag that is not defined gives null here, and an empty array from
		/// FindGameObjectsWithTag, in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => EngineLoop.AllObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.AllObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject?.transform;
		public override string name { get => gameObject != null ? gameObject.name : base.name; set { if (gameObject != null) gameObject.name = value; else base.name = value; } }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public bool CompareTag(string t) => gameObject.tag == t;

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public void GetComponents<T>(List<T> results) => gameObject.GetComponents(results);
		public Component GetComponentInChildren(Type t) => gameObject.GetComponentInChildren(t);
		public Component GetComponentInChildren(Type t, bool includeInactive) => gameObject.GetComponentInChildren(t, includeInactive);
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type t) => gameObject.GetComponentsInChildren(t);
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) => gameObject.GetComponentsInChildren(t, includeInactive);
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => gameObject.GetComponentsInChildren(includeInactive, results);
		public void GetComponentsInChildren<T>(List<T> results) => gameObject.GetComponentsInChildren(results);
		public Component GetComponentInParent(Type t) => gameObject.GetComponentInParent(t);
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public T GetComponentInParent<T>(bool includeInactive) => gameObject.GetComponentInParent<T>(includeInactive);
		public Component[] GetComponentsInParent(Type t, bool includeInactive = false) => gameObject.GetComponentsInParent(t, includeInactive);
		public T[] GetComponentsInParent<T>() => gameObject.GetComponentsInParent<T>();
		public T[] GetComponentsInParent<T>(bool includeInactive) => gameObject.GetComponentsInParent<T>(includeInactive);

		public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => gameObject.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
		public void SendMessageUpwards(string methodName) => gameObject.SendMessageUpwards(methodName);
		public void SendMessageUpwards(string methodName, object value) => gameObject.SendMessageUpwards(methodName, value);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => gameObject.SendMessageUpwards(methodName, options);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => gameObject.SendMessageUpwards(methodName, value, options);
		public void BroadcastMessage(string methodName) => gameObject.BroadcastMessage(methodName);
		public void BroadcastMessage(string methodName, object parameter) => gameObject.BroadcastMessage(methodName, parameter);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => gameObject.BroadcastMessage(methodName, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => gameObject.BroadcastMessage(methodName, parameter, options);
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set { if (_enabled == value) return; _enabled = value; Lifecycle.EnabledChanged(this); }
		}
		internal bool RawEnabled { set => _enabled = value; }
		public bool isActiveAndEnabled => _enabled && Alive(gameObject) && gameObject.activeInHierarchy;
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	static class TypeFinder
	{
		static readonly Dictionary<string, Type> cache = new Dictionary<string, Type>();
		public static Type Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			lock (cache)
			{
				if (cache.TryGetValue(name, out var t)) return t;
				for (int pass = 0; pass < 2 && t == null; pass++)
				{
					if (pass == 1) LoadReferenced();
					foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
					{
						Type[] types; try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
						t = types.FirstOrDefault(x => x.FullName == name) ?? types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
						if (t != null) break;
					}
				}
				if (t != null) cache[name] = t;
				return t;
			}
		}
		// Assemblies not touched yet (e.g. the game's, when the host names its types only as text) are loaded here.
		static void LoadReferenced()
		{
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies().ToArray())
				foreach (var r in a.GetReferencedAssemblies())
					if (!AppDomain.CurrentDomain.GetAssemblies().Any(x => x.GetName().Name == r.Name)) { try { Assembly.Load(r); } catch { } }
		}
	}
}
