// Stand-in for UnityEngine.Resources: text assets and prefab descriptions from the Resources folder, blank placeholders for art and audio.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Assets load from files under EngineLoop.ResourcesPath and are cached by type and path. Text
	/// files become TextAssets, .prefab descriptions are built into GameObjects held outside the
	/// scene roots, and .asset or .json files fill ScriptableObject fields. A request for a
	/// component loads the prefab and takes its component.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly HashSet<string> loading = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		static readonly string[] textExts = { ".txt", ".csv", ".json", ".bytes", ".xml", ".html", ".htm", ".yaml" };
		internal static void ClearCache() { lock (cache) { cache.Clear(); loading.Clear(); } }

		static string FileFor(string path, IEnumerable<string> exts)
		{
			var root = EngineLoop.ResourcesPath;
			foreach (var e in exts) { var f = Path.Combine(root, path + e); if (File.Exists(f)) return f; }
			return null;
		}
		static string Key(string path, Type t) => t.FullName + ":" + path.Replace('\\', '/').Trim('/');

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			if (string.IsNullOrEmpty(path)) return null;
			path = path.Replace('\\', '/').Trim('/');
			// An untyped path with no text or prefab file is loaded as a texture. Any art type
			// without a file then gets a new blank object from Placeholder, where Unity would
			// return null for a missing asset.
			if (type == typeof(Object))
			{
				if (FileFor(path, textExts) != null) type = typeof(TextAsset);
				else if (FileFor(path, new[] { ".prefab" }) != null) type = typeof(GameObject);
				else type = typeof(Texture2D);
			}
			if (typeof(Component).IsAssignableFrom(type)) return (Load(path, typeof(GameObject)) as GameObject)?.GetComponent(type);
			string key = Key(path, type);
			lock (cache) if (cache.TryGetValue(key, out var hit) && Object.Alive(hit)) return hit;
			Object o;
			if (type == typeof(TextAsset))
			{
				var f = FileFor(path, textExts);
				o = f == null ? null : new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileName(path) };
			}
			else if (type == typeof(GameObject)) o = Prefabs.Load(path);
			else if (typeof(ScriptableObject).IsAssignableFrom(type)) o = LoadScriptable(path, type);
			else o = Placeholder(type, Path.GetFileName(path));
			if (o != null) lock (cache) cache[key] = o;
			return o;
		}

		public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
		public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).OfType<T>().ToArray();
		public static Object[] LoadAll(string path, Type type)
		{
			path = (path ?? "").Replace('\\', '/').Trim('/');
			if (type == typeof(Sprite))
			{
				// A sliced sheet: sprite names from an optional "<path>.atlas" list (one a line), else 32 blank slices named like the engine names them.
				var f = FileFor(path, new[] { ".atlas" });
				var names = f != null ? File.ReadAllLines(f).Select(l => l.Trim()).Where(l => l.Length > 0).ToArray()
					: Enumerable.Range(0, 32).Select(i => Path.GetFileName(path) + "_" + i).ToArray();
				var tex = Load<Texture2D>(path);
				return names.Select(n => (Object)Sprite.Create(tex, new Rect(0, 0, 0, 0), new Vector2(0.5f, 0.5f))).Select((s, i) => { s.name = names[i]; return s; }).ToArray();
			}
			var dir = Path.Combine(EngineLoop.ResourcesPath, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).Select(x => Path.GetFileNameWithoutExtension(x)).Distinct().OrderBy(x => x, StringComparer.Ordinal)
				.Select(n => Load(path.Length == 0 ? n : path + "/" + n, type)).Where(o => o != null && type.IsInstanceOfType(o)).ToArray();
		}

		// A data asset: "<path>.asset" or "<path>.json" holding a JSON object whose members set the serialized fields by name.
		static Object LoadScriptable(string path, Type type)
		{
			var f = FileFor(path, new[] { ".asset", ".json" });
			if (f == null) { Debug.LogWarning($"Resources.Load: no asset file for {path} ({type.Name})"); return null; }
			var o = ScriptableObject.CreateInstance(type);
			o.name = Path.GetFileName(path);
			var opts = new System.Text.Json.JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };
			using (var doc = System.Text.Json.JsonDocument.Parse(File.ReadAllText(f)))
				foreach (var fi in Builder.Fields(type, typeof(ScriptableObject)).Where(Builder.Serialized))
				{
					if (doc.RootElement.TryGetProperty(fi.Name, out var v)) fi.SetValue(o, System.Text.Json.JsonSerializer.Deserialize(v.GetRawText(), fi.FieldType, opts));
					else if (fi.GetValue(o) == null && !typeof(Object).IsAssignableFrom(fi.FieldType)) fi.SetValue(o, Builder.Empty(fi.FieldType, 0));
				}
			return o;
		}

		internal static Object Placeholder(Type type, string name)
		{
			Object o;
			if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
			else if (type == typeof(Material)) o = new Material(Shader.Find("Standard"));
			else if (type == typeof(Texture) || type == typeof(Texture2D) || type == typeof(Object)) o = new Texture2D(1, 1);
			else if (type == typeof(TextAsset)) return null;
			else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) o = (Object)Activator.CreateInstance(type);
			else return null;
			o.name = name;
			return o;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			if ((object)assetToUnload == null) return;
			lock (cache) foreach (var k in cache.Where(kv => ReferenceEquals(kv.Value, assetToUnload)).Select(kv => kv.Key).ToList()) cache.Remove(k);
		}
		/// <summary>
		/// Nothing is unloaded here, and the returned operation is already done; Unity releases
		/// unreferenced assets in the background.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

		internal static class Prefabs
		{
			// A prefab description (syntax: Builder.Describe).
			internal static GameObject Load(string path)
			{
				var f = FileFor(path, new[] { ".prefab" });
				if (f == null) { Debug.LogWarning("Resources.Load: no prefab description for " + path); return null; }
				lock (cache) { if (!loading.Add(path)) { Debug.LogWarning("Prefab description refers to itself: " + path); return null; } }
				try
				{
					var go = new GameObject(Path.GetFileName(path), true);
					EngineLoop.roots.Remove(go);
					Builder.Describe(go, f, path);
					return go;
				}
				finally { lock (cache) loading.Remove(path); }
			}
		}
	}
}
