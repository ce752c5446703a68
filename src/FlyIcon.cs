using UnityEngine;

/// <summary>
/// One flying icon (a sprite or a texture) made by FlyEffect: it pops in, flies from one point to
/// another, optionally spinning and fading, and destroys itself on arrival. The sprite and the
/// texture each carry "item_bg", "equip_quality" and "number" parts for item and equipment icons.
/// </summary>
public class FlyIcon : MonoBehaviour
{
	public UISprite sprite;
	public UITexture texture;

	private Vector3 from;
	private Vector3 to;
	private Vector3 scale;
	private float duration;
	private float popTime;
	private float elapsed;
	private bool rotate;
	private bool fadeOut;
	private bool flying;

	protected virtual void Awake()
	{
		AddParts(sprite);
		AddParts(texture);
	}

	private static void AddParts(UIWidget w)
	{
		Part<UISprite>(w, "item_bg");
		Part<UITexture>(w, "equip_quality").gameObject.SetActive(false);
		Part<UILabel>(w, "number").gameObject.SetActive(false);
	}

	private static T Part<T>(UIWidget w, string name) where T : Component
	{
		Transform t = w.transform.FindChild(name);
		if (t == null)
		{
			t = new GameObject(name).transform;
			t.parent = w.transform;
			t.localPosition = Vector3.zero;
		}
		T c = t.GetComponent<T>();
		return c != null ? c : t.gameObject.AddComponent<T>();
	}

	public void Fly(Vector3 from, Vector3 to, float duration, bool rotate, bool fadeOut, float popTime)
	{
		this.from = from;
		this.to = to;
		this.duration = duration;
		this.rotate = rotate;
		this.fadeOut = fadeOut;
		this.popTime = popTime;
		scale = transform.localScale;
		elapsed = 0f;
		flying = true;
		transform.position = from;
		if (popTime > 0f) transform.localScale = Vector3.zero;
		gameObject.SetActive(true);
	}

	void Update()
	{
		if (!flying) return;
		elapsed += Time.deltaTime;
		if (elapsed < popTime)
		{
			transform.localScale = scale * (elapsed / popTime);
			return;
		}
		transform.localScale = scale;
		float t = duration > 0f ? Mathf.Clamp01((elapsed - popTime) / duration) : 1f;
		transform.position = Vector3.Lerp(from, to, t);
		if (rotate) transform.localRotation = Quaternion.Euler(0f, 0f, -360f * t);
		if (fadeOut)
		{
			sprite.alpha = 1f - t;
			texture.alpha = 1f - t;
		}
		if (t >= 1f)
		{
			flying = false;
			Destroy(gameObject);
		}
	}
}
