using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;

/// <summary>
/// The castle's durability: the bar and its value (CastleFireProxy), the burning time left while
/// the castle is on fire, and a button that fills it up with the durability item.
/// </summary>
[ContentID("durabilityview_content")]
public class DurabilityView : GKContent
{
	public UILabel lblDurability;
	public UILabel lblFireTime;
	public UISlider slider;
	public UIButton btnFillUp;
	public UILabel lblFillUp;

	void Awake()
	{
		EventDelegate.Add(btnFillUp.onClick, OnFillUp);
	}

	public override void Show(object data, bool isBack = false)
	{
		base.Show(data, isBack);
		window.head.lblTitle.text = I18n.T("common.durability");
		lblFillUp.text = I18n.T("durability.fillup");
		Refresh();
	}

	void Update()
	{
		Refresh();
	}

	private void Refresh()
	{
		CastleFireProxy fire = CastleFireProxy.Instance;
		int total = fire.TotalDurability;
		lblDurability.text = I18n.T("durability.value", new Dictionary<string, object> { { "current", fire.currDurability.FormatWithComma() }, { "total", total.FormatWithComma() } });
		slider.value = total > 0 ? (float)fire.currDurability / total : 0f;
		lblFireTime.gameObject.SetActive(fire.isCastleFire());
		lblFireTime.text = I18n.T("durability.fire.time", new Dictionary<string, object> { { "time", Formatter.FormatTime(fire.fireTimeLeft(), false) } });
	}

	private void OnFillUp()
	{
		QuickWindow.instance.Show("getanduse_item_content", new GetAndUseItemData(new int[] { ItemProxy.ID_FILL_UP_DURABILITY }, null, I18n.T("common.durability")));
	}
}
