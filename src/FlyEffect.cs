using UnityEngine;

/// <summary>
/// Base of the chrome's fly effects: makes icons that fly from a point to a chrome target. The
/// templates stay hidden; each flight uses a copy. A flight with neither sprite nor texture is
/// the text popup (textIcon).
/// </summary>
public class FlyEffect : MonoBehaviour
{
	public FlyIcon flyIcon;
	public ExpPowerFlyIcon textIcon;

	/// <summary>
	/// Icon sizes are made for a camera of this orthographic size.
	/// </summary>
	private const float BASE_SIZE = 7f;

	protected virtual void Awake()
	{
		flyIcon.gameObject.SetActive(false);
		textIcon.gameObject.SetActive(false);
	}

	/// <summary>
	/// Flight time grows with the distance (in UI world units), between 0.3 and 1 second.
	/// </summary>
	public float getDuration(Vector3 from, Vector3 to)
	{
		return Mathf.Clamp(Vector3.Distance(from, to) * 0.5f, 0.3f, 1f);
	}

	/// <summary>
	/// Starts one icon flying from resPos to desPos. orthographicSize is the size of the camera the
	/// icon is shown for (a bigger one draws it smaller); depth is added to its widgets' depth;
	/// rotate spins it, fadeOut fades it on the way; popIn grows it from nothing over popTime
	/// before it sets off.
	/// </summary>
	public FlyIcon collectResTween(Vector3 resPos, Vector3 desPos, float duration, string spriteName, Texture texture, float orthographicSize, int depth, bool rotate, bool fadeOut, bool popIn, float popTime)
	{
		FlyIcon template = spriteName == null && texture == null ? textIcon : flyIcon;
		FlyIcon icon = (FlyIcon)Instantiate(template);
		icon.transform.parent = template.transform.parent;
		icon.transform.localRotation = Quaternion.identity;
		icon.transform.localScale = template.transform.localScale * (orthographicSize > 0f ? BASE_SIZE / orthographicSize : 1f);
		icon.sprite.gameObject.SetActive(spriteName != null);
		icon.texture.gameObject.SetActive(texture != null);
		if (spriteName != null) icon.sprite.spriteName = spriteName;
		if (texture != null) icon.texture.mainTexture = texture;
		icon.sprite.depth += depth;
		icon.texture.depth += depth;
		icon.Fly(resPos, desPos, duration, rotate, fadeOut, popIn ? popTime : 0f);
		return icon;
	}
}
