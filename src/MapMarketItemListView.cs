/*
 * Lists the current map merchant's items, filtered by the view's type and tab. Once per second it
 * updates the business-time label and progress bar. Every ten seconds it asks MapMerchantProxy to
 * refresh the item list. Then it rewrites only the visible rows from the same items list. Item
 * clicks pass through ExchangeHandler to the mediator, which checks affordability and performs the
 * exchange. SetData must run after Awake has wired the list callbacks.
 */
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(__RegisterMediator))]
[SELSAVIO.MVC.Register(typeof(MapMarketItemListViewMediator))]
public class MapMarketItemListView : GKContent
{
    /// <summary>
    /// Set by MapMarketItemListViewMediator; ClickHandler forwards each row click with its screen
    /// position.
    /// </summary>
    public Action<MapMerchantItemVO, Vector3> ExchangeHandler; 

    /// <summary>
    /// Filter values passed to GetItemsByTypeAndTab to pick this page's items.
    /// </summary>
    public int type;
    public int tab;
    public UISlider slider;
    public UILabel lblBusinessTime;
    public UILabel lblMarketDesc;
    public GKListView listView;
    public MapMarketListItem itemTemplate;

    private MapMerchantVO merchantVO;
    private List<MapMerchantItemVO> items;

    public void Awake()
    {
        listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
        listView.numOfRows = GetTotal;
    }

    public void SetData()
    {
        merchantVO = MapMerchantProxy.Instance.CurrentMerchant;
        items = merchantVO.GetItemsByTypeAndTab(type, tab);

        lblMarketDesc.text = merchantVO.desc;

        // Any earlier timer is cancelled first so repeated SetData calls keep one per-second
        // update; the direct call fills the label at once.
        if (IsInvoking("UpdateTime")) CancelInvoke("UpdateTime");
        InvokeRepeating("UpdateTime", 0, 1);
        UpdateTime();

        listView.ResetPosition();
        listView.ReloadData();

        // Polls the merchant's item list every ten seconds for as long as the view lives.
        if (IsInvoking("RefreshItemList")) CancelInvoke("RefreshItemList");
        InvokeRepeating("RefreshItemList", 0, 10);
    }

    public void RefreshItemList()
    {
        MapMerchantProxy.Instance.RefreshMerchantItemList(
            () =>
            {
                // The proxy callback can arrive after the view is gone, so Unity's
                // destroyed-object checks guard the reload.
                if (this != null && listView != null)
                    ReloadData();
            });
    }

    void OnDestroy() {
        if (IsInvoking("RefreshItemList")) CancelInvoke("RefreshItemList");
    }

    private void UpdateTime()
    {
        // Labels show while time remains and the merchant is not closed; a closed merchant instead
        // hides the market dialog.
        if (merchantVO.LeftTime >= 0 && merchantVO.status != MapMerchantStatus.CLOSE)
        {
            slider.value = merchantVO.progress;
            Dictionary<string, object> m = new Dictionary<string, object>();
            m["time"] = Formatter.FormatTime(merchantVO.LeftTime, false);
            if (merchantVO.status == MapMerchantStatus.OPEN)
            {
                lblBusinessTime.text = I18n.T("common.merchant.open", m);
            }

            if (merchantVO.status == MapMerchantStatus.WAIT)
            {
                lblBusinessTime.text = I18n.T("common.merchant.close", m);
            }

            if (merchantVO.status == MapMerchantStatus.CLOSE)
            {
                lblBusinessTime.text = I18n.T("common.merchant.move", m);
            }
        }
        else if (merchantVO.status == MapMerchantStatus.CLOSE)
        {
            GKFrameManager.Instance.Hide("map_market_dialog");
        }
    }

    private IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        MapMarketListItem item = listView.DequeueReusableItem(MapMarketListItem.TypeName) as MapMarketListItem;

        if (item == null)
        {
            item = listView.CreateNewItem(itemTemplate) as MapMarketListItem;
            // The click handler is attached only when a row is first created, so recycled rows are
            // not subscribed twice.
            item.clickHandler += ClickHandler;
        }

        item.SetData(items[index]);

        return item;
    }

    int GetTotal(GKListView listView)
    {
        return items.Count;
    }

    private void ClickHandler(MapMerchantItemVO vo, Vector3 position)
    {
        if (ExchangeHandler != null)
        {
            ExchangeHandler(vo, position);
        }
    }

    public void ReloadData()
    {
        // Rewrites the rows on screen in place from their ItemIndex, without changing the row
        // count or scroll position.
        foreach (IListItem item in listView.VisibleItems)
        {
            (item as MapMarketListItem).SetData(items[item.ItemIndex]);
        }
    }
}
