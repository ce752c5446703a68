/*
 * Lists each resource with the amount the player holds and its total hourly income, and each
 * button opens that resource's breakdown. Awake binds the four click handlers once. Show rebuilds
 * the text on every open, reading the held amounts from PlayerProxy and the income from
 * CityRssInfoList.Income.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

/// <summary>
/// The city's resources: for food, wood, stone and ore, the hourly income and what the city
/// holds; each row's button opens that resource's breakdown (cityrssinfodialog).
/// </summary>
[ContentID("cityrss_navigation")]
public class CityRssNavigation : GKContent
{
	public UILabel lblFood;
	public UILabel lblWood;
	public UILabel lblStone;
	public UILabel lblOre;
	public UIButton btnFood;
	public UIButton btnWood;
	public UIButton btnStone;
	public UIButton btnOre;

	void Awake()
	{
		// Each lambda captures a fixed constant, so a button always opens its own resource.
		EventDelegate.Add(btnFood.onClick, () => ShowInfo(ResourceConstants.FOOD));
		EventDelegate.Add(btnWood.onClick, () => ShowInfo(ResourceConstants.WOOD));
		EventDelegate.Add(btnStone.onClick, () => ShowInfo(ResourceConstants.STONE));
		EventDelegate.Add(btnOre.onClick, () => ShowInfo(ResourceConstants.ORE));
	}

	public override void Show(object data, bool isBack = false)
	{
		base.Show(data, isBack);
		window.head.lblTitle.text = I18n.T("cityrss.title");
		PlayerProxy player = PlayerProxy.Instance;
		lblFood.text = Row(ResourceConstants.FOOD, player.Food);
		lblWood.text = Row(ResourceConstants.WOOD, player.Wood);
		lblStone.text = Row(ResourceConstants.STONE, player.Stone);
		lblOre.text = Row(ResourceConstants.ORE, player.Ore);
	}

	private static string Row(ResourceConstants type, int held)
	{
		// Only the total at index 6 is used, although Income computes the whole breakdown for each
		// of the four rows.
		int income = CityRssInfoList.Income(type)[6];
		return Utils.getResourceTypeName((int)type) + " " + held.FormatWithComma() + "  "
			+ I18n.T("cityrss.production", new Dictionary<string, object> { { "value", income.FormatWithComma() } });
	}

	private void ShowInfo(ResourceConstants type)
	{
		// The type travels as the dialog's data, and CityRssInfoList.Show casts it back to
		// ResourceConstants.
		GKFrameManager.Instance.Show(WindowID.CITYRSS_INFO_DIALOG, ContentID.CITYRSS_INFO_LIST, type, "popwindow");
	}
}
