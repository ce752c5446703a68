// Stand-in for Unity's asset types (textures, sprites, materials, shaders, meshes, text, audio, bundles): blank data holders, no rendering.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, PVRTC_RGB4 = 32, ETC_RGB4 = 34 }
	public enum TextureWrapMode { Repeat, Clamp, Mirror }
	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Texture : Object
	{
		[SerializeField] internal int w, h;
		public virtual int width { get => w; set => w = value; }
		public virtual int height { get => h; set => h = value; }
		public TextureWrapMode wrapMode;
		public FilterMode filterMode = FilterMode.Bilinear;
		public int anisoLevel = 1;
		internal Object Copy() => (Object)MemberwiseClone();
	}

	public class Texture2D : Texture
	{
		byte[] png;
		Color32[] pixels;
		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
		public Texture2D(int width, int height) { w = width; h = height; pixels = new Color32[Math.Max(0, width * height)]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height) { this.format = format; }
		// Reads the size from PNG or JPEG data; keeps the bytes so EncodeToPNG gives them back.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				w = BE(data, 16); h = BE(data, 20);
			}
			else if (data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF)
				{
					int marker = data[i + 1], len = data[i + 2] << 8 | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xC2) { h = data[i + 5] << 8 | data[i + 6]; w = data[i + 7] << 8 | data[i + 8]; break; }
					i += 2 + len;
				}
			}
			else return false;
			// The pixel array is left at default colours at the size that was read, whereas Unity
			// decodes the image into the texture's pixels.
			png = data; pixels = new Color32[Math.Max(0, w * h)];
			return true;
		}
		public bool LoadImage(byte[] data, bool markNonReadable) => LoadImage(data);
		public byte[] EncodeToPNG() => png ?? EncodeBlank();
		/// <summary>
		/// This gives the PNG bytes rather than JPEG data, unlike Unity, which encodes a JPEG. The
		/// quality argument of the overload below is ignored as well.
		/// </summary>
		public byte[] EncodeToJPG() => EncodeToPNG();
		public byte[] EncodeToJPG(int quality) => EncodeToPNG();
		public void Apply() { png = null; }
		public void Apply(bool updateMipmaps) => Apply();
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) => Apply();
		public bool Resize(int width, int height) { w = width; h = height; pixels = new Color32[Math.Max(0, w * h)]; png = null; return true; }
		/// <summary>
		/// Out-of-range coordinates are always clamped here, whereas Unity clamps or repeats them
		/// according to wrapMode.
		/// </summary>
		public Color GetPixel(int x, int y) => w > 0 && h > 0 ? pixels[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)] : Color.clear;
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) { pixels[y * w + x] = c; png = null; } }
		public Color[] GetPixels() => pixels.Select(p => (Color)p).ToArray();
		public void SetPixels(Color[] colors) { for (int i = 0; i < Math.Min(colors.Length, pixels.Length); i++) pixels[i] = colors[i]; png = null; }
		public Color32[] GetPixels32() => (Color32[])pixels.Clone();
		public void SetPixels32(Color32[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); png = null; }
		/// <summary>
		/// This does nothing in this stub, while Unity copies pixels from the active render target
		/// into the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		static int BE(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];

		byte[] EncodeBlank()
		{
			// A valid PNG of the texture's size holding its pixels (uncompressed deflate blocks).
			int W = Math.Max(1, w), H = Math.Max(1, h);
			var raw = new List<byte>();
			for (int y = H - 1; y >= 0; y--)
			{
				raw.Add(0);
				for (int x = 0; x < W; x++) { var p = x < w && y < h ? pixels[y * w + x] : default; raw.Add(p.r); raw.Add(p.g); raw.Add(p.b); raw.Add(p.a); }
			}
			var z = new List<byte> { 0x78, 0x01 };
			for (int i = 0; i < raw.Count || i == 0; i += 65535)
			{
				int n = Math.Min(65535, raw.Count - i);
				z.Add((byte)(i + n >= raw.Count ? 1 : 0)); z.Add((byte)n); z.Add((byte)(n >> 8)); z.Add((byte)~n); z.Add((byte)(~n >> 8));
				z.AddRange(raw.GetRange(i, n));
			}
			uint a = 1, b = 0; foreach (var x in raw) { a = (a + x) % 65521; b = (b + a) % 65521; }
			z.AddRange(BEBytes(b << 16 | a));
			var o = new List<byte> { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 };
			var ihdr = new List<byte>(); ihdr.AddRange(BEBytes((uint)W)); ihdr.AddRange(BEBytes((uint)H)); ihdr.AddRange(new byte[] { 8, 6, 0, 0, 0 });
			Chunk(o, "IHDR", ihdr); Chunk(o, "IDAT", z); Chunk(o, "IEND", new List<byte>());
			return o.ToArray();
		}
		static uint Crc(List<byte> d)
		{
			uint c = 0xFFFFFFFF;
			foreach (var x in d) { c ^= x; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; }
			return ~c;
		}
		static byte[] BEBytes(uint v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
		static void Chunk(List<byte> o, string type, List<byte> data)
		{
			o.AddRange(BEBytes((uint)data.Count));
			var td = new List<byte>(System.Text.Encoding.ASCII.GetBytes(type)); td.AddRange(data);
			o.AddRange(td); o.AddRange(BEBytes(Crc(td)));
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public Rect rect { get; internal set; }
		public Rect textureRect => rect;
		public Vector2 pivot { get; internal set; }
		public float pixelsPerUnit { get; internal set; } = 100f;
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public int renderQueue = 2000;
		/// <summary>
		/// An unknown name never gives null here, because a new shader is made and kept under that
		/// name. Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { lock (shaders) return shaders.TryGetValue(name ?? "", out var s) ? s : shaders[name ?? ""] = new Shader { name = name ?? "" }; }
		public static int PropertyToID(string name) => name?.GetHashCode() ?? 0;
		/// <summary>
		/// This is always true here, while Unity reports whether the shader can run on the current
		/// hardware.
		/// </summary>
		public bool isSupported => true;
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;
		int queue = -1;
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name; queue = source.queue;
			foreach (var kv in source.props) props[kv.Key] = kv.Value;
		}
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
		public int renderQueue { get => queue >= 0 ? queue : shader?.renderQueue ?? 2000; set => queue = value; }
		public string[] shaderKeywords = new string[0];
		T Get<T>(string n, T d) => props.TryGetValue(n, out var v) && v is T t ? t : d;
		/// <summary>
		/// Only properties set on this material, plus _Color and _MainTex, count here, whereas
		/// Unity asks the shader whether it declares the property.
		/// </summary>
		public bool HasProperty(string n) => props.ContainsKey(n) || n == "_Color" || n == "_MainTex";
		public void SetColor(string n, Color c) => props[n] = c;
		public Color GetColor(string n) => Get(n, Color.white);
		public void SetFloat(string n, float v) => props[n] = v;
		public float GetFloat(string n) => Get(n, 0f);
		public void SetInt(string n, int v) => props[n] = (float)v;
		public int GetInt(string n) => (int)Get(n, 0f);
		public void SetVector(string n, Vector4 v) => props[n] = v;
		public Vector4 GetVector(string n) => Get(n, Vector4.zero);
		public void SetTexture(string n, Texture t) => props[n] = t;
		public Texture GetTexture(string n) => Get<Texture>(n, null);
		public void SetTextureOffset(string n, Vector2 v) => props[n + "_ST_offset"] = v;
		public Vector2 GetTextureOffset(string n) => Get(n + "_ST_offset", Vector2.zero);
		public void SetTextureScale(string n, Vector2 v) => props[n + "_ST_scale"] = v;
		public Vector2 GetTextureScale(string n) => Get(n + "_ST_scale", Vector2.one);
		public void EnableKeyword(string k) { if (!shaderKeywords.Contains(k)) shaderKeywords = shaderKeywords.Append(k).ToArray(); }
		public void DisableKeyword(string k) => shaderKeywords = shaderKeywords.Where(x => x != k).ToArray();
		public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.props) props[kv.Key] = kv.Value; }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { data = bytes ?? new byte[0]; }
		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return System.Text.Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
		public byte[] bytes => data;
		public override string ToString() => text;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		public Bounds bounds;
		public int vertexCount => vertices.Length;
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = default; return; }
			var b = new Bounds(vertices[0], Vector3.zero); foreach (var v in vertices) b.Encapsulate(v); bounds = b;
		}
		public void RecalculateNormals()
		{
			var n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				var f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public float frameRate = 30f;
		public WrapMode wrapMode;
	}
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	public class AudioClip : Object
	{
		public float length;
		public int samples, channels = 1, frequency = 44100;
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type t) => (ScriptableObject)Activator.CreateInstance(t, true);
	}

	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Any non-null bytes give a bundle here, while Unity returns null when the data is not a
		/// valid bundle.
		/// </summary>
		public static AssetBundle LoadFromMemory(byte[] binary) => binary == null ? null : new AssetBundle { name = "bundle" };
		/// <summary>
		/// Any existing file gives a bundle whatever its content, while Unity returns null when the
		/// file is not a valid bundle.
		/// </summary>
		public static AssetBundle LoadFromFile(string path) => System.IO.File.Exists(path) ? new AssetBundle { name = System.IO.Path.GetFileNameWithoutExtension(path) } : null;
		/// <summary>
		/// This is always true, unlike Unity, which checks whether the bundle holds an asset of
		/// that name.
		/// </summary>
		public bool Contains(string name) => true;
		public string[] GetAllAssetNames() => assets.Keys.ToArray();
		// A bundle holds blank placeholders of the type asked for.
		public Object LoadAsset(string name) => LoadAsset(name, typeof(Texture2D));
		public Object LoadAsset(string name, Type type)
		{
			string key = name + "|" + type.Name;
			if (!assets.TryGetValue(key, out var o)) assets[key] = o = Resources.Placeholder(type, name);
			return o;
		}
		public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
		public Object Load(string name) => LoadAsset(name);
		public Object Load(string name, Type type) => LoadAsset(name, type);
		/// <summary>
		/// The argument is ignored here. The cache is cleared, but placeholders already handed out
		/// are not destroyed, whereas Unity's Unload(true) destroys them.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { assets.Clear(); destroyed = true; }
	}
}
