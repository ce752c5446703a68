// Stand-in for Unity's deserialisation and cloning: fills a built scene root or prefab's serialized fields, and copies objects for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Builder
	{
		internal const int Depth = 4;
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static IEnumerable<FieldInfo> Fields(Type type, Type stop)
		{
			for (var t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(All)) yield return f;
		}
		internal static bool Serialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && SerializableType(f.FieldType);
		static bool SerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t == typeof(object)) return false;
			return t.IsValueType || (t.Attributes & TypeAttributes.Serializable) != 0 && !(t.Namespace ?? "").StartsWith("System");
		}
		static bool IsRef(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);

		// Each serialized GameObject/Component field still null gets a child named after the field carrying
		// that component (a component of that type on this object or a parent is used instead when there is one).
		internal static void Fill(GameObject go, int depth)
		{
			if (depth <= 0) return;
			foreach (var c in go.components.ToArray())
				foreach (var f in Fields(c.GetType(), typeof(Component)))
				{
					var ft = f.FieldType;
					if (!Serialized(f) || (object)f.GetValue(c) != null) continue;
					if (!IsRef(ft)) { if (!typeof(Object).IsAssignableFrom(ft)) f.SetValue(c, Empty(ft, 0)); continue; }
					if (f.IsDefined(typeof(HideInInspector), true)) continue;
					if (ft != typeof(GameObject) && ft != typeof(Transform))
					{
						var near = go.SelfAndAncestors(true).SelectMany(g => g.components).FirstOrDefault(x => !ReferenceEquals(x, c) && ft.IsInstanceOfType(x));
						if ((object)near != null) { f.SetValue(c, near); continue; }
						if (ft.IsAbstract || ft.ContainsGenericParameters) continue;
					}
					var child = new GameObject(f.Name, true);
					child.transform.SetParent(go.transform, false);
					object value = ft == typeof(GameObject) ? child : ft == typeof(Transform) ? child.transform : (object)child.AddComponent(ft);
					f.SetValue(c, value);
					if (ft != typeof(GameObject) && ft != typeof(Transform)) Fill(child, depth - 1);
				}
		}

		// Deserialised values are never null: "" for strings, empty arrays and lists, new [Serializable] objects.
		internal static object Empty(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsValueType || depth > 7) return null;
			var o = t.IsGenericType ? Activator.CreateInstance(t) : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : null;
			if (o != null && !t.IsGenericType)
				foreach (var f in Fields(t, typeof(object)))
					if (Serialized(f) && !typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(o) == null) f.SetValue(o, Empty(f.FieldType, depth + 1));
			return o;
		}

		// "<field>: <prefab path>[, <path>...]" in a prefab description.
		internal static void SetField(GameObject go, string field, string target)
		{
			foreach (var c in go.components)
			{
				var f = Fields(c.GetType(), typeof(Component)).FirstOrDefault(x => x.Name == field && !x.IsStatic);
				if (f == null) continue;
				var paths = target.Split(',').Select(p => p.Trim()).Where(p => p.Length > 0).ToArray();
				var ft = f.FieldType;
				var elem = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
				object Get(string p, Type t)
				{
					var asset = Resources.Load(p, typeof(GameObject)) as GameObject;
					return asset == null ? null : t == typeof(GameObject) ? asset : t == typeof(Transform) ? asset.transform : (object)asset.GetComponent(t);
				}
				if (elem == null) { f.SetValue(c, Get(paths.FirstOrDefault(), ft)); return; }
				var items = paths.Select(p => Get(p, elem)).ToArray();
				if (ft.IsArray) { var a = Array.CreateInstance(elem, items.Length); for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i); f.SetValue(c, a); }
				else { var l = (IList)Activator.CreateInstance(ft); foreach (var i in items) l.Add(i); f.SetValue(c, l); }
				return;
			}
			Debug.LogWarning($"Prefab {go.name}: no component has a field '{field}'");
		}
	}

	static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos = null, Quaternion? rot = null)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if ((object)src == null)
			{
				var copy = original is Material m ? new Material(m) : original.CloneRaw();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = Tree(src, map);
			foreach (var kv in map.ToArray())
				if (kv.Key is Component sc && !(sc is Transform)) Copy(sc, kv.Value, map);
			root.name = src.name + "(Clone)";
			var t = root.transform;
			if (pos.HasValue) { t.localPosition = pos.Value; t.localRotation = rot ?? Quaternion.identity; }
			else if ((object)parent == null || worldStays) { t.localPosition = src.transform.position; t.localRotation = src.transform.rotation; }
			if ((object)parent != null) t.SetParent(parent, pos.HasValue || worldStays);
			else { root.dormant = false; Lifecycle.Changed(root, false); }
			return (Object)map[original];
		}

		static GameObject Tree(GameObject src, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name, true) { layer = src.layer, tag = src.tag };
			g.activeSelfField = src.activeSelfField;
			map[src] = g; map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition; g.transform.localRotation = src.transform.localRotation; g.transform.localScale = src.transform.localScale;
			foreach (var c in src.components.ToArray())
			{
				if (c is Transform || !Object.Alive(c)) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)nc).RawEnabled = b.enabled;
				g.Attach(nc); Lifecycle.Register(nc);
				map[c] = nc;
			}
			foreach (var ch in src.transform.children.ToArray())
				if (Object.Alive(ch.gameObject)) Tree(ch.gameObject, map).transform.SetParent(g.transform, false);
			return g;
		}

		static void Copy(object src, object dst, Dictionary<object, object> map, int depth = 0)
		{
			foreach (var f in Builder.Fields(src.GetType(), src is Component ? typeof(Component) : typeof(object)))
				if (Builder.Serialized(f)) f.SetValue(dst, Value(f.GetValue(src), map, depth));
		}

		static object Value(object v, Dictionary<object, object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Array a:
				{
					var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) r.SetValue(Value(a.GetValue(i), map, depth), i);
					return r;
				}
				case IList l when v.GetType().IsGenericType:
				{
					var r = (IList)Activator.CreateInstance(v.GetType());
					foreach (var x in l) r.Add(Value(x, map, depth));
					return r;
				}
			}
			var t = v.GetType();
			if (t.IsValueType) return v;
			if (depth > 7) return null;
			var copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			Copy(v, copy, map, depth + 1);
			return copy;
		}
	}
}
