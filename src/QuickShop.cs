/*
 * Quick-buy panel that shows what an action lacks: remaining worker time, missing item count,
 * missing food, wood, stone and ore, and a total gold cost. QuickShopMediator fills it. Each row
 * is shown only for a positive amount. OnBuy raises BuyHandler, which the mediator subscribes in
 * OnRegister and removes in OnRemove.
 */
using UnityEngine;

[SELSAVIO.MVC.Register(typeof(QuickShopMediator))]
[ContentID("quick_shop")]
[RequireComponent(typeof(__RegisterMediator))]
public class QuickShop : GKContent
{

	public UILabel lblDesc;

	public UISprite goldContainer;
	public UISprite imgGold;
	public UILabel lblGold;

	public UIGrid grid;

	public UILabel lblTime;
	public GameObject time;

	public UILabel lblItem;
	public UITexture icoItem;
	public GameObject item;

	public UILabel lblFood;
	public GameObject food;

	public UILabel lblWood;
	public GameObject wood;

	public UILabel lblStone;
	public GameObject stone;

	public UILabel lblOre;
	public GameObject ore;

	public event System.Action BuyHandler;

	public void Awake()
	{
		// Cleared at start; the mediator sets the text only for a busy worker or for missing items
		// or resources.
		lblDesc.text = string.Empty;
	}

	public void UpdateTime(WelveLia.Worker busyWorker)
	{
		// The time row needs both a worker and time left above zero.
		bool showWorker = ( null != busyWorker && busyWorker.Lefttime > 0 );
		UpdateUI(showWorker, time);
		if (showWorker){
			lblTime.text = Formatter.FormatTime(busyWorker.Lefttime, false);
		}
	}

	public void UpdateItem(string icoPath, int count)
	{
		bool showCount = (count > 0);
		UpdateUI(showCount, item);
		if (showCount){
			icoItem.mainTexture = Resources.Load<Texture2D>(icoPath);
			lblItem.text = ExtraMethods.FormatWithComma(count);
		}
	}

	public void UpdateResources(int foodres, int woodres, int stoneres, int oreres)
	{
		Layout(woodres, wood, lblWood);
		Layout(foodres, food, lblFood);
		Layout(stoneres, stone, lblStone);
		Layout(oreres, ore, lblOre);
	}

	public void UpdateGold(int gold)
	{
		lblGold.text = ExtraMethods.FormatWithComma(gold);
		Utils.ConnectLabelAndIco(goldContainer.width, imgGold, lblGold, 5);
	}

	void Layout(int resnum, GameObject res, UILabel lblres)
	{
		bool showRes = (resnum > 0);
		UpdateUI(showRes, res);
		if (showRes){
			lblres.text = ExtraMethods.FormatWithComma(resnum);
		}
	}

	/// <summary>
	/// Showing checks activeInHierarchy, so SetActive(true) also runs when the object is already
	/// active but has an inactive parent; hiding checks activeSelf only.
	/// </summary>
	void UpdateUI(bool show, GameObject go)
	{
		if (show){
			if (!go.gameObject.activeInHierarchy) go.SetActive(true);
		}
		else{
			if (go.gameObject.activeSelf) go.SetActive(false);
		}
	}

	public void OnBuy()
	{
		// Does nothing when no handler is attached.
		if (null != BuyHandler) BuyHandler();
	}
}
