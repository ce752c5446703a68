using UnityEngine;
using SELSAVIO;
using WelveLia;

/// <summary>
/// Flies resource icons into the chrome's resource bar: from a building whose production is
/// collected, or from a map tile whose exploration gave resources.
/// </summary>
public class CollectionEffect : FlyEffect
{
	public int iconCount = 4;

	public void collectionResource(BuildingVO vo)
	{
		ResourceConstants type;
		switch ((BuildingConstants)vo.type_id)
		{
			case BuildingConstants.FARM: type = ResourceConstants.FOOD; break;
			case BuildingConstants.LOGGINGCAMP: type = ResourceConstants.WOOD; break;
			case BuildingConstants.QUARRY: type = ResourceConstants.STONE; break;
			case BuildingConstants.MINE: type = ResourceConstants.ORE; break;
			default: return;
		}
		City city = MainGame.Instance.city;
		Slot slot = city.Slots.Find(s => s.Id == vo.slot);
		if (slot == null) return;
		Vector3 from = Utils.convert3D2NGUIPosition(slot.transform.position, city.cityCamera.GetComponent<Camera>());
		Fly(from, type, iconCount);
	}

	/// <summary>
	/// diff is [resource type, amount].
	/// </summary>
	public void collectionExplore(Vector3 NGUIpos, int[] diff)
	{
		Fly(NGUIpos, (ResourceConstants)diff[0], 1);
	}

	private void Fly(Vector3 from, ResourceConstants type, int count)
	{
		Chrome chrome = MainGame.Instance.chrome;
		GKResource res = chrome.resource;
		Transform target;
		string name;
		switch (type)
		{
			case ResourceConstants.FOOD: target = res.lblFood.transform; name = "food"; break;
			case ResourceConstants.WOOD: target = res.lblWood.transform; name = "wood"; break;
			case ResourceConstants.STONE: target = res.lblStone.transform; name = "stone"; break;
			case ResourceConstants.ORE: target = res.lblOre.transform; name = "ore"; break;
			case ResourceConstants.SLIVER: target = res.lblSliver.transform; name = "sliver"; break;
			case ResourceConstants.GOLD: target = chrome.gold.transform; name = "gold"; break;
			default: return;
		}
		Transform ico = type == ResourceConstants.GOLD ? null : target.parent.FindChild("ico");
		Vector3 to = ico != null ? ico.position : target.position;
		float duration = getDuration(from, to);
		for (int i = 0; i < count; i++)
		{
			// Icons pop up one after another, so they arrive in a short stream.
			collectResTween(from, to, duration, "ico_" + name, null, 7f, 0, false, false, true, 0.1f * (i + 1));
		}
		SoundManager.Instance.PlaySound("sfx_" + name);
	}
}
