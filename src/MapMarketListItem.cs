/*
 * Binds one merchant item to a reusable list row and keeps the row updated while it is shown.
 * SetData chooses between a description face and an item face, fills the promo, limit and name
 * fields, then either shows a purchased label or starts a once-per-second UpdateTime countdown.
 * When that countdown reaches zero, SetBuyInfo replaces the time label with a gold price or an
 * exchange button. Promo rows also run UpdateEffects about thirty times a second to scroll the
 * effect texture until the promo is hidden. Clicks leave through clickHandler, either directly or,
 * for item-priced entries, from the confirm callback of an obtain dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapMarketListItem : ViewListItem
{
    public static string TypeName = "MapMarketListItem";
    public GameObject descGroup;
    public UILabel lblDesc;
    public GameObject itemGroup;

    public GameObject promo;
    public UISprite icoPromo;
    public UILabel lblPromo;

    public UITexture icoItem;
    public UILabel lblNumber;
    public UILabel lblName;

    public GameObject limit;
    public UISprite icoLimit;
    public UILabel lblLimit;

    public GameObject btnGoldGroup;
    public UISprite icoGold;
    public UILabel lblPrice;
    public UILabel lblOriPrice;
    public UISprite icoOriprice;

    public GameObject btnExchangeGroup;
    public UISprite icoRes;
    public UITexture icoExchangeItem;
    public UILabel lblResCount;
    public UILabel lblExchange;

    public UILabel lblLeftTime;
    public UIButton btnExchange;

    public UITexture effect;
    public UITexture icoQuality;

    /// <summary>
    /// Item bound by the last SetData call. The click, timer, promo and info methods all read it,
    /// so SetData must run before any of them.
    /// </summary>
    private MapMerchantItemVO vo = null;
    /// <summary>
    /// Scroll progress of the promo effect, kept between 0 and 1 and advanced by UpdateEffects.
    /// </summary>
    private float effectTime = 0;

    public override string Type
    {
        get { return TypeName; }
    }

    /// <summary>
    /// Raised with the bound item and the world position of its icon when the player goes ahead
    /// with a purchase or exchange.
    /// </summary>
    public event Action<MapMerchantItemVO, Vector3> clickHandler;

    public void Awake()
    {
        descGroup.gameObject.SetActive(false);
        itemGroup.gameObject.SetActive(true);
        icoQuality.gameObject.SetActive(false);
    }


    /// <summary>
    /// The face shown comes from vo.IsInfoStatus, which OnInfo and HideInfo write back, so a reused
    /// row restores whichever face the item last had.
    /// </summary>
    public void SetData(MapMerchantItemVO vo)
    {
        this.vo = vo;
        descGroup.gameObject.SetActive(vo.IsInfoStatus);
        lblDesc.text = vo.desc;
        itemGroup.gameObject.SetActive(!vo.IsInfoStatus);

        SetPromoInfo();

        icoItem.mainTexture = Resources.Load<Texture2D>(vo.itemIco);
        // The quality background is shown only for material items and is tinted by the item's
        // quality; any other item hides it.
        if(vo.item != null && vo.item.IsMaterial)
        {
            icoQuality.gameObject.SetActive(true);
            icoQuality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(vo.item);
            icoQuality.color = Utils.getQualityColor(vo.item.getIcoQuality());
        }
        else
        {
            icoQuality.gameObject.SetActive(false);
        }

        
        lblNumber.text = vo.count.ToString();
        // Builds the name line with NGUI inline colour tags, where [-] ends the previous colour.
        // For the name Wood and a count of 5, the visible text is "Wood x 5".
        lblName.text = "[242217]" + vo.itemName + " [d38d12]x[-] " + vo.count.ToString();

        // Limited items fill the remaining-count text with vo.limitCount through the num
        // placeholder.
        if (vo.HasLimit)
        {
            limit.gameObject.SetActive(true); 
            lblLimit.text = SELSAVIO.I18N.I18n.T("common.limited.left", new Dictionary<string, object>() { { "num", vo.limitCount } });
        }
        else
        {
            limit.gameObject.SetActive(false);
        }

        // Starts from the waiting state, with both buy groups hidden and the button disabled.
        // SetBuyInfo is the only method that reveals them.
        btnGoldGroup.gameObject.SetActive(false);
        btnExchangeGroup.gameObject.SetActive(false);
        lblLeftTime.gameObject.SetActive(true);
        Utils.disabledButton(btnExchange);

        // Rows are reused, so a countdown left over from an earlier item must be cancelled.
        // Otherwise the next InvokeRepeating would stack a second timer on the same method.
        if (IsInvoking("UpdateTime"))
        {
            CancelInvoke("UpdateTime");
        }

        if (vo.HasPurchase)
        {
            lblLeftTime.text = SELSAVIO.I18N.I18n.T("common.havepurchase");
        }
        else
        {
            // The direct call fills the label at once instead of waiting for the first scheduled
            // tick. If LeftTime is already zero, this call cancels the timer and shows the buy
            // controls immediately.
            InvokeRepeating("UpdateTime", 0, 1f);
            UpdateTime();
        }

    }

    /// <summary>
    /// The promo starts visible and only COMMON hides it. The two promo types set colours, text and
    /// sprite, and start the effect loop once, guarded by IsInvoking so repeated SetData calls
    /// don't add more loops. A buy type that matches no case leaves the promo shown with its
    /// previous content.
    /// </summary>
    private void SetPromoInfo()
    {
        promo.gameObject.SetActive(true);
        switch (vo.buyType)
        {
            case MapMerchantBuyType.OVER_VALUE:
                lblPromo.effectColor = NGUIText.ParseColor("061B12");
                lblPromo.color = NGUIText.ParseColor("FF6815");
                lblPromo.text = SELSAVIO.I18N.I18n.T("common.merchantvalue");
                icoPromo.spriteName = "merchant_value";
                effect.color = new Color(0.93333334f, 0.49803922f, 0.4f);
                if (!IsInvoking("UpdateEffects"))
                {
                    InvokeRepeating("UpdateEffects", 0f, 0.033f);
                }
                break;
            case MapMerchantBuyType.COUNT_LIMIT:
                lblPromo.effectColor = NGUIText.ParseColor("18222E");
                lblPromo.color = NGUIText.ParseColor("3ABDE1");
                lblPromo.text = SELSAVIO.I18N.I18n.T("common.merchantcount");
                icoPromo.spriteName = "merchant_count";
                effect.color = new Color(0.4509804f, 0.5058824f, 0.91764706f);
                if (!IsInvoking("UpdateEffects"))
                {
                    InvokeRepeating("UpdateEffects", 0f, 0.033f);
                }
                break;
            case MapMerchantBuyType.COMMON:
                promo.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Called once the countdown has ended. The button is enabled only when the current merchant is
    /// OPEN and the item is not a COUNT_LIMIT entry with no purchases left. For example, a
    /// COUNT_LIMIT item with limitCount 0 stays disabled even at an open merchant.
    /// </summary>
    private void SetBuyInfo()
    {
        lblLeftTime.gameObject.SetActive(false);
        if (vo.limitCount <= 0 && vo.buyType == MapMerchantBuyType.COUNT_LIMIT)
        {
            Utils.disabledButton(btnExchange);
        }
        else if (MapMerchantProxy.Instance.CurrentMerchant.status == MapMerchantStatus.OPEN)
        {
            Utils.enabledButton(btnExchange);
        }
        else
        {
            Utils.disabledButton(btnExchange);
        }


        // GOLD shows the current and original price. RES shows the resource sprite named by
        // vo.ResName with its amount. ITEM hides the exchange group again and shows the exchange
        // text in the time label instead.
        MapMerchantCoinType type = vo.coinType;
        switch (type)
        {
            case MapMerchantCoinType.GOLD:
                btnGoldGroup.gameObject.SetActive(true);
                btnExchangeGroup.gameObject.SetActive(false);
                lblPrice.text = vo.price.ToString();
                lblOriPrice.text = vo.oriPrice.ToString();
                break;
            case MapMerchantCoinType.RES:
            case MapMerchantCoinType.ITEM:
                btnGoldGroup.gameObject.SetActive(false);
                btnExchangeGroup.gameObject.SetActive(true);
                lblExchange.text = SELSAVIO.I18N.I18n.T("common.exchange");
                if (type == MapMerchantCoinType.RES)
                {
                    icoRes.gameObject.SetActive(true);
                    icoExchangeItem.gameObject.SetActive(false);
                    icoRes.spriteName = vo.ResName;
                    lblResCount.text = vo.resCount.ToString();
                }
                else
                {
                    btnExchangeGroup.gameObject.SetActive(false);
                    lblLeftTime.gameObject.SetActive(true);
                    lblLeftTime.text = SELSAVIO.I18N.I18n.T("common.exchange");
                }
                
                break;
        }

    }

    /// <summary>
    /// Ticked once a second by InvokeRepeating. Each tick reads the remaining time from vo; once
    /// that time is no longer positive, the method stops its own timer and switches to the buy
    /// controls.
    /// </summary>
    void UpdateTime()
    {
        if (vo.LeftTime > 0)
        {
            lblLeftTime.text = SELSAVIO.I18N.I18n.T("dialog.watchtower.arrivein") + "\n" + Formatter.FormatTime(vo.LeftTime, false);
        }
        else
        {
            CancelInvoke("UpdateTime");
            SetBuyInfo();
        }
    }

    /// <summary>
    /// Flips between the item and description faces and records in vo which one is showing, so
    /// SetData can restore it.
    /// </summary>
    public void OnInfo()
    {
        itemGroup.gameObject.SetActive(!itemGroup.gameObject.activeInHierarchy);
        descGroup.gameObject.SetActive(!descGroup.gameObject.activeInHierarchy);
        vo.IsInfoStatus = descGroup.activeInHierarchy;
    }

    public void HideInfo()
    {
        itemGroup.gameObject.SetActive(true);
        descGroup.gameObject.SetActive(false);
        vo.IsInfoStatus = descGroup.activeInHierarchy;
    }

    /// <summary>
    /// Item-priced entries go through an obtain dialog first. The dialog's confirm callback raises
    /// the same clickHandler call as the direct path below.
    /// </summary>
    public void OnClickExchange()
    {
        if (vo.coinType == MapMerchantCoinType.ITEM)
        {
            OnClickBuyItems();
            return;
        }

        if (clickHandler != null)
        {
            clickHandler(this.vo, icoItem.transform.position);
        }
    }

    public void OnClickBuyItems()
    {
        // The dialog header reuses the bound item and the coloured name text already built in
        // lblName, and vo.buyItems is passed as the list the dialog shows.
        GKView.ObtainHeadViewVO view = new GKView.ObtainHeadViewVO(vo.item, lblName.text, SELSAVIO.I18N.I18n.T("common.exchangeitem.desc"));
        GKView.ObtainViewVO data = new GKView.ObtainViewVO(vo.buyItems, false, true, false, view, delegate
        {
            if (clickHandler != null)
            {
                clickHandler(this.vo, icoItem.transform.position);
            }
        }, SELSAVIO.I18N.I18n.T("common.exchangetitle"), SELSAVIO.I18N.I18n.T("common.exchange"));
        GKFrameManager.Instance.Show("map_market_details_dialog", "map_market_content_details", data, "transformwindow");
    }

    public void OnDestroy()
    {
        CancelInvoke("UpdateEffects");
    }

    /// <summary>
    /// Runs every 0.033 s while a promo is shown. uvRect.y moves from 0 toward -1 as effectTime
    /// rises by 0.015 per tick. Clamp01 turns the overshoot near the 67th step (about 1.005) into
    /// exactly 1, so the equality test reliably resets the cycle after roughly 2.2 s. Hiding the
    /// promo stops the loop on its next tick.
    /// </summary>
    protected void UpdateEffects()
    {
        if (!promo.gameObject.activeSelf)
        {
            CancelInvoke("UpdateEffects");
        }
        else
        {
            Rect uvRect = this.effect.uvRect;
            uvRect.y = Mathf.Lerp(0f, -1f, this.effectTime);
            this.effect.uvRect = uvRect;
            this.effectTime = Mathf.Clamp01(this.effectTime + 0.015f);
            if (this.effectTime == 1f)
            {
                this.effectTime = 0f;
            }
        }
    }
}
