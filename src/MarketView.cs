/*
 * Drives the resource-help screen, where the player loads food, wood, stone and ore onto caravans
 * bound for another player's city. Each MarketViewItem row passes its requested amount to
 * getCapacity. That method caps the amount so the total caravan load of all four resources stays
 * within the market building's capacity, stores it in ResourceDict and shows the after-tax amount.
 * The send button is enabled while any after-tax amount is positive. Pressing it raises
 * OnResHelpHandler, and the mediator reads the tax_ and target_ properties to create the march.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO;
using WelveLia;

[ContentID("market_content")]
[SELSAVIO.MVC.RegisterAttribute(typeof(MarketViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class MarketView : GKContent
{
    public GameObject Stone;
    public GameObject Ore;

    public UILabel lblCaravan;
    public UILabel lblRate;
    public UILabel[] lblRes;
    public UILabel lblTime;

    public UILabel lblCaravanText;
    public UILabel lblTaxRateText;
    public UILabel lblActualSendText;
    public UILabel lblRsourceBtnText;

    public UIButton btnSend;

    public MarketViewItem[] itemList;
    public MarketHelpInfo helpInfo;

    /// <summary>
    /// Requested amount per resource key: 1 food, 2 wood, 3 stone, 4 ore, matching getWidget. Start
    /// adds the four keys, which getCapacity and the tax_ properties index directly.
    /// </summary>
    public Dictionary<int, int> ResourceDict = new Dictionary<int, int>();

    //处理市场资源的援助请求
    public event Action<int, string> OnResHelpHandler;

    /// <summary>
    /// Wires every row to getCapacity, so each amount change passes through the shared capacity
    /// check.
    /// </summary>
    protected override void Start()
    {
        foreach (MarketViewItem view in itemList)
        {
            view.getCapacityFunc = getCapacity;
        }

        ResourceDict.Add(1, 0);
        ResourceDict.Add(2, 0);
        ResourceDict.Add(3, 0);
        ResourceDict.Add(4, 0);

        lblRsourceBtnText.text = SELSAVIO.I18N.I18n.T("common.resourcehelp");

        UpdateUnLockAttr();

        CheckSendState();
    }

    public void initData(MarketHelpInfo data)
    {
        window.head.lblTitle.text = SELSAVIO.I18N.I18n.T("common.resourcehelp");
        helpInfo = data;
        // The caravan label reads used/total load, such as 0/1,000 on open. A tax rate of 0.05
        // formatted with 00% shows as 05%.
        lblCaravan.text = string.Format("{0}/{1}", getCurrentTotalCaravan().FormatWithComma(), total.FormatWithComma());
        lblRate.text = taxRate.ToString("00%");
        float speed = PropertyProxy.Instance.GetProperty1(PropertyConstants.TROOP_MARCH_SPEED, MarchConstants.RESOURCE_HELP_SPEED);
        // Travel time is computed from the player's own city to the target at the resource-help
        // march speed.
        lblTime.text = MarchProxy.Instance.GetMarchTime(speed, CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord, helpInfo.posX, helpInfo.posY).FormatTime(false);

        lblCaravanText.text = SELSAVIO.I18N.I18n.T("market.caravan") + ": ";
        lblActualSendText.text = SELSAVIO.I18N.I18n.T("market.actual.send");
        lblTaxRateText.text = SELSAVIO.I18N.I18n.T("effect.trade_tax_rate") + ": ";
        Utils.ConnectLabel(lblCaravanText, lblCaravan);
        Utils.ConnectLabel(lblTaxRateText, lblRate);
    }

    //算出可运的资源数量
    int getCapacity(int type, int currentCount)
    {
        
        // A resource that is not unlocked for the target city's level is rejected with a toast and
        // a return of 0, leaving ResourceDict untouched. Otherwise, this row's old load is removed
        // from the total before the new load is added. Example: capacity 1,000, other rows using
        // 400 and a wood weight of 2. Asking for 400 wood gives 800 load; since 400 + 800 ≥ 1,000,
        // the amount becomes (1,000 − 400) / 2 = 300.
        if (!CityProxy.Instance.IsResDisplay(helpInfo.CityLevel, (ResourceConstants)type))
        {
            ToasterProxy.Instance.ShowToaster(SELSAVIO.I18N.I18n.T("toaster.market.target.resource.unlock"), "ico_resourcehelp");
            return 0;
        }
        var caravan = getCaravan(type, currentCount);
        var caravanCount = getCurrentTotalCaravan() - getCaravan(type, ResourceDict[type]);
        if (caravanCount + caravan >=total)
        {
            //进位一下会多算已有的车，所以还是去尾
            currentCount = (total-caravanCount) / getWidget(type);
        }

        ResourceDict[type] = currentCount;
        // Shows the amount the target receives, truncated to an integer; with a 10% tax, 300
        // becomes 270.
        int tax = (int)(tax_after * currentCount);
        lblRes[type - 1].text = tax.FormatWithComma();

        CheckSendState();

        lblCaravan.text = string.Format("{0}/{1}", getCurrentTotalCaravan().FormatWithComma(), total.FormatWithComma());
        Utils.ConnectLabel(lblCaravanText, lblCaravan);

        return currentCount;

    }


    public void OnResourceHelp()
    {
        if (OnResHelpHandler != null)
        {
            OnResHelpHandler(helpInfo.PlayerID, helpInfo.name);
        }
    }

    /// <summary>
    /// Sums the caravan load of all four stored amounts.
    /// </summary>
    int getCurrentTotalCaravan()
    {
        int allCaravan = 0;
        foreach (KeyValuePair<int, int> item in ResourceDict)
        {
            allCaravan += getCaravan(item.Key, item.Value);
        }

        return allCaravan;
    }

    /// <summary>
    /// Load is the amount times the resource's weight.
    /// </summary>
    int getCaravan(int type, int count)
    {
        return Mathf.CeilToInt(count * getWidget(type));
    }

    /// <summary>
    /// Maps the resource key to its map type for the weight lookup; any other key weighs 1.
    /// </summary>
    int getWidget(int type)
    {
        if (type == 2)
        {
            return PlayerProxy.Instance.GetResWeightByType(MapTypeConstants.WOOD);
        }
        else if (type == 1)
        {
            return PlayerProxy.Instance.GetResWeightByType(MapTypeConstants.FOOD);
        }
        else if (type == 3)
        {
            return PlayerProxy.Instance.GetResWeightByType(MapTypeConstants.STONE);
        }
        else if (type == 4)
        {
            return PlayerProxy.Instance.GetResWeightByType(MapTypeConstants.ORE);
        }

        return 1;

    }

    /// <summary>
    /// Caravan capacity and tax rate come from the market building's effects; tax is stored as a
    /// percentage, so 10 becomes 0.1.
    /// </summary>
    int total//运载量
    {
        get { return (int)(BuildingProxy.Instance.GetBuildingsEffects((int)BuildingConstants.MARKET, PropertyConstants.TRADE_TOTAL)); }
    }

    float taxRate //税率
    {
        get { return (BuildingProxy.Instance.GetBuildingsEffects((int)BuildingConstants.MARKET, PropertyConstants.TRADE_TAX_RATE) / 100); }
    }

    /// <summary>
    /// Fraction left after tax, for example 0.9 at a 10% tax rate.
    /// </summary>
    float tax_after //收到税后的剩余
    {
        get { return 1 - taxRate; }
    }

    //实际发送资源
    public int tax_wood { get { return (int)(ResourceDict[2] * tax_after); } }
    /// <summary>
    /// After-tax amounts that are actually sent, truncated; for example, 333 food at 0.9 gives 299.
    /// </summary>
    public int tax_food { get { return (int)(ResourceDict[1] * tax_after); } }
    public int tax_stone { get { return (int)(ResourceDict[3] * tax_after); } }
    public int tax_ore { get { return (int)(ResourceDict[4] * tax_after); } }

    public int target_posX { get { return helpInfo.posX; } }
    public int target_posY { get { return helpInfo.posY; } }
    public long target_cityID { get { return helpInfo.CityID; } }
    /// <summary>
    /// Enables send only when at least one resource would arrive as a positive amount. A request of
    /// 1 at a 10% tax truncates to 0 and keeps the button disabled.
    /// </summary>
    void CheckSendState()
    {
        if (tax_food > 0 || tax_wood > 0 || tax_stone > 0 || tax_ore > 0)
        {
            Utils.enabledButton(btnSend);
        }
        else
        {
            Utils.disabledButton(btnSend);
        }
    }

    /// <summary>
    /// Run after a successful send; resets the stored amounts, the labels and every row.
    /// </summary>
    public void Clear()
    {
        // Iterates a copy of the keys, because assigning through the indexer while enumerating the
        // dictionary itself throws InvalidOperationException.
        foreach (int key in new List<int>(ResourceDict.Keys))
        {
            ResourceDict[key] = 0;
        }

        lblCaravan.text = string.Format("{0}/{1}", getCurrentTotalCaravan().FormatWithComma(), total.FormatWithComma());
        lblRate.text = taxRate.ToString("00%");
        Utils.ConnectLabel(lblCaravanText, lblCaravan);
        Utils.ConnectLabel(lblTaxRateText, lblRate);

        foreach (UILabel label in lblRes)
        {
            label.text = "0";
        }

        foreach (MarketViewItem item in itemList)
        {
            item.Clear();
        }

        CheckSendState();
    }

    /// <summary>
    /// The stone and ore panels appear only if those resources are displayed for the player's own
    /// city.
    /// </summary>
    public void UpdateUnLockAttr()
    {
        Stone.gameObject.SetActive(CityProxy.Instance.IsResDisplay(ResourceConstants.STONE));
        Ore.gameObject.SetActive(CityProxy.Instance.IsResDisplay(ResourceConstants.ORE));
    }
}

/// <summary>
/// Target of a help request, passed as creation data to initData.
/// </summary>
public class MarketHelpInfo
{
    public int PlayerID;
    public string name;
    public int posX;
    public int posY;
    public long CityID;
    public int CityLevel;
}
