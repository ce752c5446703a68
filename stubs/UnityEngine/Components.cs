// Stand-in for Unity's built-in components (renderers, particles, animator, audio, camera, colliders) and a plain ray-versus-box Physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] Material[] mats = new Material[0];
		bool[] own = new bool[0];
		[field: SerializeField] public bool enabled { get; set; } = true;
		[field: SerializeField] public string sortingLayerName { get; set; } = "Default";
		[field: SerializeField] public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		/// <summary>
		/// True whenever the renderer is enabled and its object is active in this stub, unlike
		/// Unity, which reports whether any camera is currently rendering it.
		/// </summary>
		public bool isVisible => enabled && Alive(gameObject) && gameObject.activeInHierarchy;
		/// <summary>
		/// Always a zero-size box at the transform's position in this stub, unlike Unity, which
		/// gives the world-space box around the rendered geometry.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, Vector3.zero);
		// Like the engine: reading .material gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (mats.Length == 0) return null;
				if (own.Length != mats.Length) own = new bool[mats.Length];
				if (!own[0] && (object)mats[0] != null) { mats[0] = new Material(mats[0]) { name = mats[0].name + " (Instance)" }; own[0] = true; }
				return mats[0];
			}
			set { sharedMaterial = value; }
		}
		public Material sharedMaterial
		{
			get => mats.Length > 0 ? mats[0] : null;
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; if (own.Length != mats.Length) own = new bool[mats.Length]; own[0] = false; }
		}
		public Material[] materials
		{
			get { for (int i = 0; i < mats.Length; i++) if (!(own.Length > i && own[i]) && (object)mats[i] != null) { if (own.Length != mats.Length) own = new bool[mats.Length]; mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" }; own[i] = true; } return (Material[])mats.Clone(); }
			set { sharedMaterials = value; }
		}
		public Material[] sharedMaterials { get => (Material[])mats.Clone(); set { mats = (Material[])(value ?? new Material[0]).Clone(); own = new bool[mats.Length]; } }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}
	public class TrailRenderer : Renderer
	{
		public float time = 5f, startWidth = 1f, endWidth = 1f;
		public bool autodestruct;
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which removes the trail's points.
		/// </summary>
		public void Clear() { }
	}
	public class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] points = new Vector3[0];
		public bool useWorldSpace = true;
		public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
		public void SetPosition(int i, Vector3 p) => points[i] = p;
		public Vector3 GetPosition(int i) => points[i];
		public void SetVertexCount(int n) => positionCount = n;
		/// <summary>
		/// Ignores both widths in this stub, unlike Unity, which sets the line's start and end
		/// width.
		/// </summary>
		public void SetWidth(float start, float end) { }
	}
	public enum ParticleSystemRenderMode { Billboard, Stretch, HorizontalBillboard, VerticalBillboard, Mesh }
	public class ParticleSystemRenderer : Renderer
	{
		public float lengthScale = 2f, velocityScale, cameraVelocityScale, maxParticleSize = 0.5f;
		public ParticleSystemRenderMode renderMode;
	}

	public class MeshFilter : Component
	{
		[SerializeField] Mesh shared;
		bool own;
		public Mesh sharedMesh { get => shared; set { shared = value; own = false; } }
		public Mesh mesh
		{
			get
			{
				if (!own) { var m = new Mesh { name = (shared?.name ?? "") + " Instance" }; if ((object)shared != null) { m.vertices = (Vector3[])shared.vertices.Clone(); m.triangles = (int[])shared.triangles.Clone(); m.uv = (Vector2[])shared.uv.Clone(); m.normals = (Vector3[])shared.normals.Clone(); m.colors = (Color[])shared.colors.Clone(); m.bounds = shared.bounds; } shared = m; own = true; }
				return shared;
			}
			set => sharedMesh = value;
		}
	}

	public class ParticleSystem : Component
	{
		public float startSize = 1f, startDelay, startLifetime = 5f, startSpeed = 5f, startRotation, duration = 5f, playbackSpeed = 1f;
		public Color startColor = Color.white;
		public bool loop = true, playOnAwake = true;
		public int maxParticles = 1000;
		float playedAt = -1f; bool paused;
		public bool isPlaying => playedAt >= 0 && !paused && (loop || Time.time < playedAt + startDelay + duration + startLifetime);
		public bool isStopped => playedAt < 0 || !isPlaying && !paused;
		public bool isPaused => paused;
		public float time => playedAt < 0 ? 0 : (Time.time - playedAt) % Math.Max(duration, 1e-3f);
		/// <summary>
		/// Gives only 1 while playing and 0 otherwise in this stub, unlike Unity, which counts the
		/// live particles.
		/// </summary>
		public int particleCount => isPlaying ? 1 : 0;
		public MainModule main => new MainModule(this);
		IEnumerable<ParticleSystem> All(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		public void Play() => Play(true);
		public void Play(bool withChildren) { foreach (var p in All(withChildren)) { if (!p.paused) p.playedAt = Time.time; p.paused = false; } }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { foreach (var p in All(withChildren)) { p.playedAt = -1; p.paused = false; } }
		public void Pause() => Pause(true);
		public void Pause(bool withChildren) { foreach (var p in All(withChildren)) if (p.playedAt >= 0) p.paused = true; }
		/// <summary>
		/// Clear and Simulate do nothing in this stub, unlike Unity, which removes or advances
		/// particles.
		/// </summary>
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { }
		/// <summary>
		/// Creates no particles in this stub, unlike Unity, which emits count particles at once;
		/// here it only starts the play timer if the system is stopped.
		/// </summary>
		public void Emit(int count) { if (playedAt < 0) playedAt = Time.time; }
		public bool IsAlive() => IsAlive(true);
		public bool IsAlive(bool withChildren) => All(withChildren).Any(p => p.isPlaying);
		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem p) { ps = p; }
			public float duration { get => ps.duration; set => ps.duration = value; }
			public bool loop { get => ps.loop; set => ps.loop = value; }
			public float startDelay { get => ps.startDelay; set => ps.startDelay = value; }
			public float startLifetime { get => ps.startLifetime; set => ps.startLifetime = value; }
			public float startSize { get => ps.startSize; set => ps.startSize = value; }
			public Color startColor { get => ps.startColor; set => ps.startColor = value; }
			public float simulationSpeed { get => ps.playbackSpeed; set => ps.playbackSpeed = value; }
		}
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}
	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
		public float weight { get; internal set; }
	}
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		public bool applyRootMotion;
		[SerializeField] AnimationClip defaultClip;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly HashSet<string> triggers = new HashSet<string>();
		string state = "";
		float stateStart;
		/// <summary>
		/// A simple polynomial hash, not the algorithm Unity uses, so hashes from this stub should
		/// only be compared with others made here.
		/// </summary>
		public static int StringToHash(string name) { unchecked { int h = 23; foreach (var c in name ?? "") h = h * 31 + c; return h; } }
		public void SetTrigger(string name) => triggers.Add(name);
		public void ResetTrigger(string name) => triggers.Remove(name);
		public bool GetTrigger(string name) => triggers.Contains(name);
		public void SetInteger(string name, int v) => parameters[name] = v;
		public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
		public void SetFloat(string name, float v) => parameters[name] = v;
		public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
		public void SetBool(string name, bool v) => parameters[name] = v;
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
		public void Play(string stateName) => Play(stateName, -1, 0f);
		public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
		/// <summary>
		/// Only records the state name and start time in this stub; layer and normalizedTime are
		/// ignored and no transitions, triggers or parameters are ever evaluated, unlike Unity's
		/// state machine.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime) { state = stateName ?? ""; stateStart = Time.time; }
		public void Rebind() { parameters.Clear(); triggers.Clear(); state = ""; }
		// Without animation data the current state plays the controller's first clip, or a blank one-second clip.
		AnimationClip Current => runtimeAnimatorController?.animationClips.FirstOrDefault() ?? (defaultClip ??= new AnimationClip { name = "default", length = 1f });
		/// <summary>
		/// Ignores layerIndex and always returns one clip at weight 1 in this stub, unlike Unity,
		/// which reports the clips of the current state on that layer.
		/// </summary>
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new[] { new AnimatorClipInfo { clip = Current, weight = 1f } };
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public int cullingMask = -1, eventMask = -1;
		public Rect rect = new Rect(0, 0, 1, 1);
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public bool useOcclusionCulling = true;
		static IEnumerable<Camera> Active => EngineLoop.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled);
		// The camera tagged MainCamera; scenes built here carry no tags, so otherwise the first enabled camera.
		public static Camera main => Active.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? Active.FirstOrDefault();
		public static Camera current => main;
		public static Camera[] allCameras => Active.ToArray();
		public static int allCamerasCount => Active.Count();
		public int pixelWidth => Mathf.RoundToInt(Screen.width * rect.width);
		public int pixelHeight => Mathf.RoundToInt(Screen.height * rect.height);
		public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight);
		float _aspect = -1f;
		public float aspect { get => _aspect > 0 ? _aspect : pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; set => _aspect = value; }
		public void ResetAspect() => _aspect = -1f;

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * l.z;
			if (h == 0) h = 1e-6f;
			return new Vector3(l.x / (h * aspect) * 0.5f + 0.5f, l.y / h * 0.5f + 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z;
			return transform.position + transform.rotation * new Vector3((v.x * 2 - 1) * h * aspect, (v.y * 2 - 1) * h, v.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * pixelWidth + rect.x * Screen.width, v.y * pixelHeight + rect.y * Screen.height, v.z);
		public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3((s.x - rect.x * Screen.width) / Math.Max(1, pixelWidth), (s.y - rect.y * Screen.height) / Math.Max(1, pixelHeight), s.z);
		public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
		public Ray ViewportPointToRay(Vector3 v)
		{
			if (orthographic) return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), transform.forward);
			return new Ray(transform.position, ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)) - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
		/// <summary>
		/// Does nothing in this stub, unlike Unity, which renders the camera's view.
		/// </summary>
		public void Render() { }
	}

	public class Collider : Component
	{
		[field: SerializeField] public bool enabled { get; set; } = true;
		[field: SerializeField] public bool isTrigger { get; set; }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			if (!bounds.IntersectRay(ray, out float d) || d > maxDistance) return false;
			// The normal is always the reverse of the ray direction in this stub, unlike Unity,
			// which gives the surface normal at the hit point.
			hit = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
			return true;
		}
	}
	public class BoxCollider : Collider
	{
		[field: SerializeField] public Vector3 center { get; set; }
		[field: SerializeField] public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				var t = transform; Vector3 e = size * 0.5f;
				var b = new Bounds(t.TransformPoint(center - e), Vector3.zero);
				for (int i = 1; i < 8; i++) b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				return b;
			}
		}
	}
	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider { get; set; }
		public Transform transform => collider?.transform;
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5 };
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		// Layers the project names beyond the built-in ones get the next free user layer (8 and up).
		public static int NameToLayer(string name)
		{
			if (string.IsNullOrEmpty(name)) return -1;
			lock (layers) { if (!layers.TryGetValue(name, out int l)) { l = Math.Max(7, layers.Values.Max()) + 1; if (l > 31) return -1; layers[name] = l; } return l; }
		}
		public static string LayerToName(int layer) { lock (layers) return layers.FirstOrDefault(kv => kv.Value == layer).Key ?? ""; }
		public static int GetMask(params string[] names) { int m = 0; foreach (var n in names) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2), AllLayers = -1;
		public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers);
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => RaycastAll(ray, maxDistance, DefaultRaycastLayers);
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (var g in EngineLoop.AllObjects())
			{
				if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
				foreach (var c in g.GetComponents<Collider>())
					if (c.enabled && c.Raycast(ray, out var h, maxDistance)) hits.Add(h);
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static bool Raycast(Ray ray) => RaycastAll(ray).Length > 0;
		public static bool Raycast(Ray ray, float maxDistance) => RaycastAll(ray, maxDistance).Length > 0;
		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray, out hit, maxDistance, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			var all = RaycastAll(ray, maxDistance, layerMask);
			hit = all.FirstOrDefault();
			return all.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => RaycastAll(new Ray(origin, direction), maxDistance, layerMask).Length > 0;
	}
}
