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
			// Nested containers such as int[][] or List<int[]> pass this check, although Unity
			// does not serialize them.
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
					var named = go.transform.children.FirstOrDefault(x => Object.Alive(x.gameObject) && x.gameObject.name == f.Name)?.gameObject;
					if ((object)named != null)
					{
						object v = ft == typeof(GameObject) ? named : ft == typeof(Transform) ? named.transform : (object)(named.GetComponent(ft) ?? named.AddComponent(ft));
						if (v != null) { f.SetValue(c, v); Fill(named, depth - 1); }
						continue;
					}
					if (ft != typeof(GameObject) && ft != typeof(Transform))
					{
						var near = go.SelfAndAncestors(true).SelectMany(g => g.components).FirstOrDefault(x => !ReferenceEquals(x, c) && ft.IsInstanceOfType(x));
						if ((object)near != null) { f.SetValue(c, near); continue; }
						if (ft.IsAbstract || ft.ContainsGenericParameters) continue;
					}
					// Unity leaves an unassigned reference field empty and makes no object for it,
					// whereas here a new child is created instead.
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

		/* A prefab description (Resources/<path>.prefab; also a scene root's Resources/Scenes/<Scene>/<Root>.prefab), one item a line,
		   '#' or '//' lines are comments:
		     <Component>                the root's components, added in order (with their [RequireComponent]s) unless already there
		     <field>: <value>           a field of the root's components: GameObject/Component fields (and arrays/lists of them) take
		                                prefab paths, comma-separated, or "/<path>": that object of this description (a reference
		                                inside it, taken after the children are made); other asset fields (Material, Texture...)
		                                take a Resources path; [Serializable] structs/classes take "{field=value, ...}"; List<EventDelegate>/EventDelegate take "<Component>.<Method>"
		                                (the nearest such component on the object or above it); numbers, bools, enums, strings
		                                (lists/arrays of them comma-separated) take the value; "layer" sets the object's layer (a name or number)
		     /<path>[: <Component>, ...] the child at <path> ('/'-separated names below the root; missing ones are made) with these
		                                components; "inactive" among them deactivates it; a value with '/' in it is a prefab path:
		                                the child is an instance of that prefab
		       <field>: <value>         (indented, under a child line) a field of that child's components
		   Order: components, children, reference fields, the field fill (a field whose name matches a child takes that child and its
		   component), then the other values. */
		internal static void Describe(GameObject go, string file, string label)
		{
			var lines = new List<(GameObject target, string field, string value)>();
			var made = new List<GameObject>();
			GameObject current = null;
			foreach (var raw in System.IO.File.ReadAllLines(file))
			{
				var line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#") || line.StartsWith("//")) continue;
				int colon = line.IndexOf(':');
				if (line.StartsWith("/"))
				{
					current = Child(go, line.Substring(1, colon > 0 ? colon - 1 : line.Length - 1).Trim(), colon > 0 ? line.Substring(colon + 1).Trim() : "", label, made);
					continue;
				}
				bool indented = char.IsWhiteSpace(raw[0]) && (object)current != null;
				if (!indented) current = null;
				if (colon > 0) { lines.Add((indented ? current : go, line.Substring(0, colon).Trim(), line.Substring(colon + 1).Trim())); continue; }
				var t = TypeFinder.Find(line);
				if (t == null || !typeof(Component).IsAssignableFrom(t)) Debug.LogWarning($"Prefab {label}: unknown component type {line}");
				else if (!indented && go.components.All(c => c.GetType() != t)) go.AddComponent(t);
			}
			var late = lines.Where(l => !SetField(go, l.target, l.field, l.value, true)).ToList();
			Fill(go, Depth);
			foreach (var g in made) Fill(g, Depth);
			foreach (var l in late) if (!SetField(go, l.target, l.field, l.value, false)) Debug.LogWarning($"Prefab {label}: {l.target.name} has no field '{l.field}' for '{l.value}'");
		}

		static GameObject Child(GameObject root, string path, string spec, string label, List<GameObject> made)
		{
			var t = root.transform;
			var parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < parts.Length; i++)
			{
				var next = t.children.FirstOrDefault(x => Object.Alive(x.gameObject) && x.gameObject.name == parts[i]);
				if ((object)next == null)
				{
					GameObject g;
					if (i == parts.Length - 1 && spec.Contains('/'))
					{
						var asset = Resources.Load(spec, typeof(GameObject)) as GameObject;
						if ((object)asset == null) { Debug.LogWarning($"Prefab {label}: no prefab {spec} for /{path}"); return null; }
						g = (GameObject)Cloner.Clone(asset, t, false);
						g.name = parts[i];
					}
					else { g = new GameObject(parts[i], true); g.transform.SetParent(t, false); }
					made.Add(g);
					next = g.transform;
				}
				t = next;
			}
			if (!spec.Contains('/'))
				foreach (var name in spec.Split(',').Select(x => x.Trim()).Where(x => x.Length > 0))
				{
					if (name == "inactive") { t.gameObject.activeSelfField = false; continue; }
					var ct = TypeFinder.Find(name);
					if (ct == null || !typeof(Component).IsAssignableFrom(ct)) Debug.LogWarning($"Prefab {label}: unknown component type {name}");
					else if (t.gameObject.GetComponent(ct) == null || ct == typeof(Transform)) t.gameObject.AddComponent(ct);
				}
			return t.gameObject;
		}

		// "<field>: <value>" on one of go's components; early: only GameObject/Component (prefab path) fields. False when none was set.
		internal static bool SetField(GameObject root, GameObject go, string field, string value, bool early)
		{
			if ((object)go == null) return true;
			if (field == "layer") { go.layer = int.TryParse(value, out int n) ? n : LayerMask.NameToLayer(value); return true; }
			foreach (var c in go.components)
			{
				var f = Fields(c.GetType(), typeof(Component)).FirstOrDefault(x => x.Name == field && !x.IsStatic);
				if (f == null) continue;
				var ft = f.FieldType;
				var elem = ft.IsArray ? ft.GetElementType() : ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
				if (early && !typeof(Object).IsAssignableFrom(elem ?? ft) && !value.StartsWith("{")) return false;
				var parts = elem == null && ft == typeof(string) ? new[] { value } : Split(value).Take(elem == null ? 1 : int.MaxValue).ToArray();
				var items = parts.Select(p => Value(root, go, p, elem ?? ft, early)).ToArray();
				if (early && items.Any(x => x == null)) return false;
				if (elem == null)
				{
					var old = (f.GetValue(c) as Component)?.gameObject ?? f.GetValue(c) as GameObject;
					f.SetValue(c, items.FirstOrDefault());
					if ((object)old != null && old.name == field && (object)old.transform.parent == go.transform) Object.DestroyImmediate(old);
					return true;
				}
				if (ft.IsArray) { var a = Array.CreateInstance(elem, items.Length); for (int i = 0; i < items.Length; i++) a.SetValue(items[i], i); f.SetValue(c, a); }
				else { var l = (IList)Activator.CreateInstance(ft); foreach (var i in items) l.Add(i); f.SetValue(c, l); }
				return true;
			}
			return false;
		}

		// Comma-separated items, commas inside {...} kept.
		static IEnumerable<string> Split(string v)
		{
			int depth = 0, start = 0;
			for (int i = 0; i <= v.Length; i++)
			{
				if (i == v.Length || v[i] == ',' && depth == 0) { var item = v.Substring(start, i - start).Trim(); if (item.Length > 0) yield return item; start = i + 1; }
				else if (v[i] == '{' || v[i] == '(') depth++;
				else if (v[i] == '}' || v[i] == ')') depth--;
			}
		}

		static object Value(GameObject root, GameObject go, string v, Type t, bool quiet)
		{
			if (v == null) return null;
			if (v.StartsWith("{") && v.EndsWith("}") && !typeof(Object).IsAssignableFrom(t))
			{
				// A [Serializable] struct or class: "{field=value, field=value}".
				object o = Activator.CreateInstance(t, true);
				foreach (var kv in Split(v.Substring(1, v.Length - 2)))
				{
					int eq = kv.IndexOf('=');
					var f = eq > 0 ? Fields(t, typeof(object)).FirstOrDefault(x => x.Name == kv.Substring(0, eq).Trim()) : null;
					if (f == null) { Debug.LogWarning($"{go.name}: no field in {t.Name} for '{kv}'"); continue; }
					f.SetValue(o, Value(root, go, kv.Substring(eq + 1).Trim(), f.FieldType, quiet));
				}
				return o;
			}
			if (IsRef(t))
			{
				var asset = v.StartsWith("/") ? root.transform.Find(v.Substring(1))?.gameObject : Resources.Load(v, typeof(GameObject)) as GameObject;
				if ((object)asset == null && !quiet) Debug.LogWarning($"{root.name}: no object {v} for a {t.Name} field");
				return asset == null ? null : t == typeof(GameObject) ? asset : t == typeof(Transform) ? asset.transform : (object)asset.GetComponent(t);
			}
			if (typeof(Object).IsAssignableFrom(t)) return Resources.Load(v, t);
			if (t == typeof(string)) return v;
			if (t.IsEnum) return Enum.Parse(t, v, true);
			if (t.IsPrimitive) return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
			if (t.Name == "EventDelegate")
			{
				// "<Component>.<Method>(argument)": "/path" gives an object of this description, other text is a value;
				// without one the argument is the object holding the delegate (NGUI buttons pass themselves).
				string arg = null;
				int open = v.IndexOf('(');
				if (open > 0 && v.EndsWith(")")) { arg = v.Substring(open + 1, v.Length - open - 2).Trim(); v = v.Substring(0, open).Trim(); }
				int dot = v.LastIndexOf('.');
				var ct = TypeFinder.Find(v.Substring(0, dot));
				var target = go.SelfAndAncestors(true).Select(g => g.GetComponent(ct)).FirstOrDefault(x => (object)x != null);
				if ((object)target == null) Debug.LogWarning($"{go.name}: no {v.Substring(0, dot)} at or above it for {v}");
				var d = Activator.CreateInstance(t);
				t.GetProperty("target").SetValue(d, target);
				t.GetProperty("methodName").SetValue(d, v.Substring(dot + 1));
				if (arg != null && !arg.StartsWith("/")) t.GetProperty("arg").SetValue(d, arg);
				else t.GetProperty("argObject").SetValue(d, arg == null ? go : (object)root.transform.Find(arg.Substring(1))?.gameObject);
				return d;
			}
			Debug.LogWarning($"{go.name}: cannot set a {t.Name} from '{v}'");
			return null;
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
