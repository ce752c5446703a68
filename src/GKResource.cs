using System;
using UnityEngine;
using WelveLia;

/// <summary>
/// The resource bar in the chrome: food, wood, stone, ore, silver and power. Each of food, wood,
/// stone and ore sits in a group with an "ico" sprite (the fly effects aim at it); a tap on the
/// group or its label marks it selected and raises ShowResQuickGetHandler for that resource.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class GKResource : MonoBehaviour
{
	public event Action<ItemTypeConstants> ShowResQuickGetHandler;

	public UILabel lblFood;
	public UILabel lblWood;
	public UILabel lblStone;
	public UILabel lblOre;
	public UILabel lblSliver;
	public UILabel lblPower;
	public GameObject selectFrame;

	void Awake()
	{
		Bind(lblFood, "food", ItemTypeConstants.FOOD);
		Bind(lblWood, "wood", ItemTypeConstants.WOOD);
		Bind(lblStone, "stone", ItemTypeConstants.STONE);
		Bind(lblOre, "ore", ItemTypeConstants.ORE);
		selectFrame.SetActive(false);
	}

	private void Bind(UILabel lbl, string res, ItemTypeConstants type)
	{
		Transform group = lbl.transform.parent;
		if (group == transform)
		{
			group = new GameObject(res).transform;
			group.parent = transform;
			group.localPosition = lbl.transform.localPosition;
			lbl.transform.parent = group;
		}
		if (group.FindChild("ico") == null)
		{
			UISprite ico = new GameObject("ico").AddComponent<UISprite>();
			ico.transform.parent = group;
			ico.transform.localPosition = Vector3.zero;
			ico.spriteName = "ico_" + res;
		}
		UIEventListener.VoidDelegate click = go => Select(type, group);
		UIEventListener.Get(group.gameObject).onClick = click;
		UIEventListener.Get(lbl.gameObject).onClick = click;
	}

	private void Select(ItemTypeConstants type, Transform group)
	{
		selectFrame.transform.position = group.position;
		selectFrame.SetActive(true);
		if (ShowResQuickGetHandler != null) ShowResQuickGetHandler(type);
	}

	public void ClearResourceSelectStatus()
	{
		selectFrame.SetActive(false);
	}

	public void SetFood(string value, int diff) { lblFood.text = value; }
	public void SetWood(string value, int diff) { lblWood.text = value; }
	public void SetStone(string value, int diff) { lblStone.text = value; }
	public void SetOre(string value, int diff) { lblOre.text = value; }
	public void SetSliver(string value, int diff) { lblSliver.text = value; }
	public void SetPower(string value, long diff) { lblPower.text = value; }

	/// <summary>
	/// Stone and ore show once the city can produce them (a quarry or mine stands) or holds some.
	/// </summary>
	public void UpdateRes()
	{
		CityVO city = CityProxy.Instance.City;
		bool stone = PlayerProxy.Instance.Stone > 0 || (city != null && city.FindBuildingByType((int)BuildingConstants.QUARRY));
		bool ore = PlayerProxy.Instance.Ore > 0 || (city != null && city.FindBuildingByType((int)BuildingConstants.MINE));
		lblStone.transform.parent.gameObject.SetActive(stone);
		lblOre.transform.parent.gameObject.SetActive(ore);
	}

	public void setPanelDepth(int depth)
	{
		GetComponent<UIPanel>().depth = depth;
	}

	public void subPanelDepth(int offset)
	{
		GetComponent<UIPanel>().depth -= offset;
	}
}
