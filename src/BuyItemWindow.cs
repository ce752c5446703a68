using UnityEngine;

/// <summary>
/// The buy pop-up (QuickWindow "buyitem_window_content", data BuyItemVO): the item, how many to buy
/// (1 up to what the coins allow) and their price; Buy closes it and hands item and count to
/// BuyItemHandler.
/// </summary>
[ContentID("buyitem_window_content")]
public class BuyItemWindow : GKContent
{
	public UILabel lblName;
	public UILabel lblCount;
	public UILabel lblPrice;
	public UILabel lblWarning;
	private BuyItemVO vo;
	private int count;

	public override void Show(object data, bool isBack = false)
	{
		vo = (BuyItemVO)data;
		count = 1;
		base.Show(data, isBack);
		WelveLia.ItemVO item = ItemProxy.Instance.getGdsItemVO(vo.itemId);
		lblName.text = item != null ? item.name : string.Empty;
		lblWarning.text = vo.warning ?? string.Empty;
		Refresh();
	}

	private void Refresh()
	{
		lblCount.text = count.FormatWithComma();
		lblPrice.text = (vo.price * count).FormatWithComma();
	}

	public void OnClickAdd()
	{
		count = Mathf.Min(count + 1, Mathf.Max(1, vo.total));
		Refresh();
	}

	public void OnClickSub()
	{
		count = Mathf.Max(1, count - 1);
		Refresh();
	}

	public void OnClickBuy()
	{
		QuickWindow.instance.Hide();
		if (vo.BuyItemHandler != null)
		{
			vo.BuyItemHandler(vo.itemId, count);
		}
	}
}
