using UnityEngine;
using WelveLia;

/// <summary>
/// A building standing in a city slot: its render quad and material, its level art (a BaseSlot
/// child, when the building has one), level and state, night lights, flags and (for the
/// hospital) heal lights. Derived buildings add their own widgets.
/// </summary>
public class BaseBuilding : MonoBehaviour
{
	public int type_id = -1;
	public MeshRenderer render;
	public GameObject[] lights = new GameObject[0];
	public SpriteRenderer[] flags = new SpriteRenderer[0];
	public SpriteRenderer[] healLights = new SpriteRenderer[0];

	protected int level;
	protected BuildingState state;
	protected bool upgradable;
	private Material mat;

	/// <summary>
	/// The object that draws the building; the hit highlight and texture setup work on it.
	/// </summary>
	public virtual GameObject renderSlot
	{
		get { return render != null ? render.gameObject : gameObject; }
	}

	/// <summary>
	/// The renderer's own material instance, taken on first use; a renderer without one gets a
	/// plain material.
	/// </summary>
	public Material Material
	{
		get
		{
			if (mat == null)
			{
				Renderer r = renderSlot.GetComponent<Renderer>();
				if (r == null) return null;
				if (r.sharedMaterial == null) r.sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
				mat = r.material;
			}
			return mat;
		}
	}

	protected Material material
	{
		get { return Material; }
	}

	protected virtual void Awake()
	{
	}

	public virtual void UpdateStatus(int level, BuildingState state)
	{
		this.level = level;
		this.state = state;
		BaseSlot art = GetComponentInChildren<BaseSlot>();
		if (art != null) art.ShowLevel(level);
	}

	public virtual void ShowUpgrade(bool show)
	{
		upgradable = show;
	}

	/// <summary>
	/// Tints the building with the city's time-of-day colour.
	/// </summary>
	public virtual void UpdateColor(Color color)
	{
		if (Material != null) Material.color = color;
		BaseSlot art = GetComponentInChildren<BaseSlot>();
		if (art != null) art.UpdateColor(color);
	}

	public void showLights()
	{
		foreach (GameObject l in lights) l.SetActive(true);
	}

	public void hideLights()
	{
		foreach (GameObject l in lights) l.SetActive(false);
	}

	public void showFlags()
	{
		foreach (SpriteRenderer f in flags) f.gameObject.SetActive(true);
	}

	public void setFlagColors(Color color)
	{
		foreach (SpriteRenderer f in flags) f.color = color;
	}

	public void setHospitalHealLightColors(Color color)
	{
		foreach (SpriteRenderer l in healLights) l.color = color;
	}

	/// <summary>
	/// Heal lights burn while the hospital holds wounded troops or is healing some.
	/// </summary>
	public void updateHospitalLights()
	{
		Worker worker = CityProxy.Instance.getHospitalWorker();
		bool on = HospitalProxy.Instance.getWoundedTroops() > 0 || (worker != null && worker.isBusy);
		foreach (SpriteRenderer l in healLights) l.gameObject.SetActive(on);
	}
}
