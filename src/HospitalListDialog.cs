using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;
using UnityEngine;

/// <summary>
/// The hospital: a row for each kind of wounded troop with how many to heal (first set to what
/// the city's resources can pay for), the resources and time the healing costs, and two buttons:
/// heal (resources short of the cost are bought with gold) and instant heal (gold for the time
/// and the resources). Both close the window once the request is sent.
/// </summary>
[ContentID("hospitallistview_content")]
public class HospitalListDialog : GKContent
{
	public const string NAME = "hospitallistview_dialog";

	public UIGrid grid;
	public HospitalItem itemTemplate;
	public UILabel lblFood;
	public UILabel lblWood;
	public UILabel lblStone;
	public UILabel lblOre;
	public UILabel lblTime;
	public UILabel lblGold;
	public UILabel lblEmpty;
	public UIButton btnHeal;
	public UIButton btnInstantHeal;

	private readonly List<HospitalTroopVO> troops = new List<HospitalTroopVO>();
	private readonly List<HospitalItem> items = new List<HospitalItem>();
	private int food, wood, stone, ore, time;

	void Awake()
	{
		itemTemplate.gameObject.SetActive(false);
		EventDelegate.Add(btnHeal.onClick, OnHeal);
		EventDelegate.Add(btnInstantHeal.onClick, OnInstantHeal);
	}

	public override void Show(object data, bool isBack = false)
	{
		base.Show(data, isBack);
		Refresh();
	}

	public override void Hide()
	{
		Clear();
		base.Hide();
	}

	private void Clear()
	{
		foreach (HospitalItem item in items)
		{
			item.transform.parent = null;
			Destroy(item.gameObject);
		}
		items.Clear();
		HospitalProxy.Instance.GCHospitalTroopVO(troops);
	}

	/// <summary>
	/// The rows work on copies, so choosing counts leaves the hospital's own data alone.
	/// </summary>
	private void Refresh()
	{
		Clear();
		HospitalProxy hospital = HospitalProxy.Instance;
		PlayerProxy player = PlayerProxy.Instance;
		int f = player.Food, w = player.Wood, s = player.Stone, o = player.Ore;
		foreach (HospitalTroopVO src in hospital.hospitalTroops)
		{
			if (src.hold_count <= 0) continue;
			HospitalTroopVO vo = hospital.getCacheHospitalTroopVO();
			vo.troopVO = src.troopVO;
			vo.hold_count = src.hold_count;
			vo.cure_count = Math.Min(src.hold_count, hospital.canHealTroopCount(f, w, s, o, src));
			f -= vo.cure_count * vo.cost_food_heal;
			w -= vo.cure_count * vo.cost_wood_heal;
			s -= vo.cure_count * vo.cost_stone_heal;
			o -= vo.cure_count * vo.cost_ore_heal;
			troops.Add(vo);
		}
		bool idle = WorkerIdle;
		foreach (HospitalTroopVO vo in troops)
		{
			items.Add(ItemProxy.Instance.setHospitalItem(grid.transform, itemTemplate, vo, !idle));
		}
		grid.Reposition();
		lblEmpty.gameObject.SetActive(troops.Count == 0);
		cureTroopCountChange();
	}

	/// <summary>
	/// Healing needs the hospital's worker free (or done with its last healing).
	/// </summary>
	private bool WorkerIdle
	{
		get
		{
			Worker worker = CityProxy.Instance.getHospitalWorker();
			return worker != null && (worker.status == WorkerStatus.IDLE || worker.IsFinish);
		}
	}

	/// <summary>
	/// Sent up by a row whenever its count changes.
	/// </summary>
	public void cureTroopCountChange()
	{
		food = wood = stone = ore = time = 0;
		int count = 0;
		foreach (HospitalTroopVO vo in troops)
		{
			food += vo.cure_count * vo.cost_food_heal;
			wood += vo.cure_count * vo.cost_wood_heal;
			stone += vo.cure_count * vo.cost_stone_heal;
			ore += vo.cure_count * vo.cost_ore_heal;
			time += vo.cure_count * vo.cost_time_heal;
			count += vo.cure_count;
		}
		lblFood.text = ExtraMethods.FormatWithComma(food);
		lblWood.text = ExtraMethods.FormatWithComma(wood);
		lblStone.text = ExtraMethods.FormatWithComma(stone);
		lblOre.text = ExtraMethods.FormatWithComma(ore);
		lblTime.text = Formatter.FormatTime(time, false);
		lblGold.text = ExtraMethods.FormatWithComma(InstantGold);
		bool can = count > 0 && WorkerIdle;
		btnHeal.isEnabled = can;
		btnInstantHeal.isEnabled = count > 0;
	}

	private int InstantGold
	{
		get
		{
			QuickShopProxy shop = QuickShopProxy.Instance;
			return shop.GetInstantGoldByTime(time) + shop.GetInstantGoldByFood(food) + shop.GetInstantGoldByWood(wood)
				+ shop.GetInstantGoldByStone(stone) + shop.GetInstantGoldByOre(ore);
		}
	}

	public void OnHeal()
	{
		if (!btnHeal.isEnabled) return;
		PlayerProxy player = PlayerProxy.Instance;
		QuickShopProxy shop = QuickShopProxy.Instance;
		Dictionary<string, int> extra = new Dictionary<string, int>();
		extra["food"] = Math.Max(0, food - player.Food);
		extra["wood"] = Math.Max(0, wood - player.Wood);
		extra["stone"] = Math.Max(0, stone - player.Stone);
		extra["ore"] = Math.Max(0, ore - player.Ore);
		extra["gold"] = shop.GetInstantGoldByFood(extra["food"]) + shop.GetInstantGoldByWood(extra["wood"])
			+ shop.GetInstantGoldByStone(extra["stone"]) + shop.GetInstantGoldByOre(extra["ore"]);
		if (!player.HasEnoughGold(extra["gold"], true)) return;
		NetProxy.Instance.OnHeal(new List<HospitalTroopVO>(troops), extra);
		HospitalProxy.Instance.hideHospitalUI();
	}

	public void OnInstantHeal()
	{
		if (!btnInstantHeal.isEnabled) return;
		int gold = InstantGold;
		if (!PlayerProxy.Instance.HasEnoughGold(gold, true)) return;
		NetProxy.Instance.OnInstantHeal(new List<HospitalTroopVO>(troops), gold);
		HospitalProxy.Instance.hideHospitalUI();
	}
}
