/*
 * Fills the breakdown dialog for the one resource type passed as data. Show first throws away the
 * rows left from an earlier Show. It then clones a hidden template once per producing building and
 * writes the six income parts and their total into fixed labels. The rows and the breakdown come
 * from different sources: each row reads that building's own income effect, while the breakdown
 * comes from the CityProxy sums in Income. Income is static, and CityRssNavigation also calls it,
 * reading only the total.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using UnityEngine;
using WelveLia;

/// <summary>
/// One resource's hourly income (data: its ResourceConstants): a row for each building producing
/// it, then what research, skills, items, equipment and VIP add, and the total.
/// </summary>
[ContentID("cityrss_info_list")]
public class CityRssInfoList : GKContent
{
	public UIGrid grid;
	public UILabel rowTemplate;
	public UILabel lblEmpty;
	public UILabel lblBase;
	public UILabel lblResearch;
	public UILabel lblSkill;
	public UILabel lblItem;
	public UILabel lblEquip;
	public UILabel lblVip;
	public UILabel lblTotal;

	private readonly List<UILabel> rows = new List<UILabel>();

	void Awake()
	{
		// The template is kept hidden so it never shows as a row itself; Show activates each clone
		// instead.
		rowTemplate.gameObject.SetActive(false);
	}

	public override void Show(object data, bool isBack = false)
	{
		base.Show(data, isBack);
		// Unboxing throws if data is anything other than a boxed ResourceConstants.
		ResourceConstants type = (ResourceConstants)data;
		window.head.lblTitle.text = Utils.getResourceTypeName((int)type);
		foreach (UILabel row in rows)
		{
			// Unity's Destroy takes effect only at the end of the frame, so the old row is
			// detached first; otherwise grid.Reposition below would still lay it out.
			row.transform.parent = null;
			Destroy(row.gameObject);
		}
		rows.Clear();
		PropertyConstants income = IncomeProperty(type);
		foreach (BuildingVO b in Producers(type))
		{
			UILabel row = NGUITools.AddChild(grid.gameObject, rowTemplate.gameObject).GetComponent<UILabel>();
			row.gameObject.SetActive(true);
			// A building without this income effect leaves value at 0, and its row shows a zero
			// rate.
			int value;
			b.effects.TryGetValue(income, out value);
			row.text = I18n.T("building." + b.type_name + ".name") + " " + I18n.T("common.lv") + b.level + "  " + PerHour(value);
			rows.Add(row);
		}
		grid.Reposition();
		// The empty label shows only when the city has no building of this resource's kind.
		lblEmpty.gameObject.SetActive(rows.Count == 0);
		int[] parts = Income(type);
		// This order must match Income's indices 0 to 5, and the total sits at index 6, which
		// equals labels.Length.
		UILabel[] labels = { lblBase, lblResearch, lblSkill, lblItem, lblEquip, lblVip };
		for (int i = 0; i < labels.Length; i++)
		{
			labels[i].text = PerHour(parts[i]);
		}
		lblTotal.text = PerHour(parts[labels.Length]);
	}

	private static string PerHour(int value)
	{
		return I18n.T("cityrss.production", new Dictionary<string, object> { { "value", value.FormatWithComma() } });
	}

	public static PropertyConstants IncomeProperty(ResourceConstants type)
	{
		// Any value other than WOOD, STONE and ORE falls to food, here and in Producers and Income
		// alike.
		switch (type)
		{
			case ResourceConstants.WOOD: return PropertyConstants.WOOD_INCOME;
			case ResourceConstants.STONE: return PropertyConstants.STONE_INCOME;
			case ResourceConstants.ORE: return PropertyConstants.ORE_INCOME;
			default: return PropertyConstants.FOOD_INCOME;
		}
	}

	public static List<BuildingVO> Producers(ResourceConstants type)
	{
		CityVO city = CityProxy.Instance.City;
		switch (type)
		{
			case ResourceConstants.WOOD: return city.Woods;
			case ResourceConstants.STONE: return city.Stones;
			case ResourceConstants.ORE: return city.Ores;
			default: return city.Farms;
		}
	}

	/// <summary>
	/// Hourly income of a resource: buildings, research, skills, items, equipment, VIP (while
	/// active) and, last, their sum.
	/// </summary>
	public static int[] Income(ResourceConstants type)
	{
		CityProxy c = CityProxy.Instance;
		int[] v = new int[7];
		switch (type)
		{
			case ResourceConstants.WOOD:
				v[0] = c.getTotalWoodBaseIncome();
				// Every bonus is computed from the base v[0], not from the base plus earlier
				// bonuses, so the bonuses do not compound.
				v[1] = c.getWoodScienceBonus(v[0]); v[2] = c.getWoodSkillBonus(v[0]); v[3] = c.getWoodItemBonus(v[0]); v[4] = c.getWoodEquipBonus(v[0]);
				break;
			case ResourceConstants.STONE:
				v[0] = c.getTotalStoneBaseIncome();
				v[1] = c.getStoneScienceBonus(v[0]); v[2] = c.getStoneSkillBonus(v[0]); v[3] = c.getStoneItemBonus(v[0]); v[4] = c.getStoneEquipBonus(v[0]);
				break;
			case ResourceConstants.ORE:
				v[0] = c.getTotalOreBaseIncome();
				v[1] = c.getOreScienceBonus(v[0]); v[2] = c.getOreSkillBonus(v[0]); v[3] = c.getOreItemBonus(v[0]); v[4] = c.getOreEquipBonus(v[0]);
				break;
			default:
				v[0] = c.getTotalFoodBaseIncome();
				v[1] = c.getFoodScienceBonus(v[0]); v[2] = c.getFoodSkillBonus(v[0]); v[3] = c.getFoodItemBonus(v[0]); v[4] = c.getFoodEquipBonus(v[0]);
				break;
		}
		// v[5] stays 0 when VIP is inactive or no VIP row matches the player's level.
		if (VIPProxy.Instance.isVipActive())
		{
			VIPServiceGDS vip = GDSManager.Instance.vipServiceGDS.Find(g => g.VIP_LV == PlayerProxy.Instance.VIP);
			if (vip != null)
			{
				// Mathf.FloorToInt takes a float, so the two VIP bonuses are added first and
				// floored once: 12.6 and 3.7 give 16, not 15.
				v[5] = Mathf.FloorToInt(VIPProxy.Instance.getVIPResourceIncomeBonus(v[0], vip) + VIPProxy.Instance.getVIPPropertyBonus(IncomeProperty(type), v[0], vip));
			}
		}
		// Sums indices 0 to 5 into index 6; for example, base 1000, research 100, skill 50, VIP 16
		// and the rest 0 give 1166.
		for (int i = 0; i < 6; i++)
		{
			v[6] += v[i];
		}
		return v;
	}
}
