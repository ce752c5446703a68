/*
 * Bridges the game's in-app purchase rows to the Unity IAP store and keeps the weekly and monthly
 * card timers. InitIAPForLogic registers each distinct store product ID and starts
 * UnityPurchasing, with this proxy as the listener. BuyProductID records the requested IAP ID in
 * pendingIapDic before starting a purchase. ProcessPurchase looks that ID up, saves it to
 * PlayerPrefs, sends the receipt to the game server and leaves the transaction pending. Only
 * setAfterServerVerify confirms it with the store and clears the pending entry and the saved
 * record. The card helpers compare card timestamps with Settings.ServerTime in days, or in minutes
 * when IS_CARD_TEST_MODE is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using SELSAVIO.Net.ServerPacket;

using WelveLia;
using SELSAVIO.I18N;
using JsonFx.Json;

using System.Runtime.InteropServices;

using UnityEngine.Purchasing;

/// <summary>
/// Registered with the MVC facade under NAME and also serves as the store listener, so the purchase
/// callbacks below arrive on this same instance.
/// </summary>
public class PaymentProxy : Proxy, IStoreListener
{
    /// <summary>
    /// Declared with new because the base Proxy already has a NAME member; Instance and the
    /// constructor both rely on this value.
    /// </summary>
    public new const string NAME = "PaymentProxy";

    #region card data
    /// <summary>
    /// Card timestamps are in the same seconds scale as Settings.ServerTime; an end time of 0 means
    /// no card, and the claim checks then return false.
    /// </summary>
    public int weekly_card_draw_time = 0;
    public int weekly_card_end_time = 0;
    public int monthly_card_draw_time = 0;
    public int monthly_card_end_time = 0;

    /// <summary>
    /// Set only by seedMonthCardTime, so it stays false until card times have been received at
    /// least once.
    /// </summary>
    public bool isMonthCardInited = false;

    /// <summary>
    /// When true, every card check and countdown counts minutes instead of days.
    /// </summary>
    public bool IS_CARD_TEST_MODE;
    #endregion card data


    /// <summary>
    /// Rebuilt by seed; getFirstSpecialIapVO searches it.
    /// </summary>
    public List<IapVO> iapList = new List<IapVO>();
    /// <summary>
    /// Maps a store product ID to the IAP ID it is being bought for, until the server has verified
    /// the purchase or the store reports a failure. It holds one key per product, so a second
    /// purchase of the same product is refused while the first is open.
    /// </summary>
    private Dictionary<string, int> pendingIapDic = new Dictionary<string, int>();

    public PaymentProxy():base(NAME)
	{
	}
	
	/// <summary>
	/// Looks the proxy up through the facade each time, so it is null until the proxy has been
	/// registered.
	/// </summary>
	public static PaymentProxy Instance
	{
		get
		{
            return Facade.Instance.RetrieveProxy(NAME) as PaymentProxy;
		}
	}
	
	/// <summary>
	/// Clears and rebuilds iapList, one IapVO per ID in the order given; duplicate IDs produce
	/// duplicate entries.
	/// </summary>
	public void seed(List<int> datas)
	{
        iapList.Clear();
        foreach (int i in datas)
        {
            iapList.Add(new IapVO(i));
        }
	}

    /// <summary>
    /// Stores all four card times together, marks card data as loaded, then notifies listeners so
    /// they can redraw the claim state with the new values.
    /// </summary>
    public void seedMonthCardTime(int weekly_card_draw_time, int weekly_card_end_time, int monthly_card_draw_time, int monthly_card_end_time)
    {
        this.weekly_card_draw_time = weekly_card_draw_time;
        this.weekly_card_end_time = weekly_card_end_time;
        this.monthly_card_draw_time = monthly_card_draw_time;
        this.monthly_card_end_time = monthly_card_end_time;

        isMonthCardInited = true;

        SendNotification(new DefaultNotication("update_bigship_claimed_status"));
    }

    /// <summary>
    /// Returns the first offer of IAP_TYPE 5 and falls back to the first of type 1 or 2; returns
    /// null when neither exists. It reads the registered instance's list rather than this object's.
    /// </summary>
    public IapVO getFirstSpecialIapVO()
    {
        IapVO vo = Instance.iapList.Find(p => p.IapGDS.IAP_TYPE == 5);
        if (vo == null)
        {
            vo = Instance.iapList.Find(p => p.IapGDS.IAP_TYPE == 1 || p.IapGDS.IAP_TYPE == 2);
        }
        return vo;
    }
    
    public IapGDS getWeekCardIapGDS()
    {
        // Returns the first table row of IAP_TYPE 6, or null when none exists.
        return GDSManager.Instance.iapGDS.Find(i => i.IAP_TYPE == 6);
    }

    public IapGDS getMonthCardIapGDS()
    {
        // Returns the first table row of IAP_TYPE 7, or null when none exists.
        return GDSManager.Instance.iapGDS.Find(i => i.IAP_TYPE == 7);
    }

    private void ShowToaster(string message)
    {
        // All toasts from this proxy use the same icon and a duration argument of 0.
        ToasterProxy.Instance.ShowToaster(message, "common_tanhao", 0);
    }

    //////////IAPStore////////////
    private IStoreController controller;
    /// <summary>
    /// Set by OnInitialized and reset to null by OnInitializeFailed; IsInitialized needs both this
    /// and the extensions field to be set.
    /// </summary>
    private IExtensionProvider extensions;
    private ConfigurationBuilder builder;

    /// <summary>
    /// The null check on builder lets this run only once per proxy. Any later call, even after a
    /// failed initialization, does not register again.
    /// </summary>
    public void InitIAPForLogic()
    {
        if (builder == null)
        {
            builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            List<IapGDS> list = GDSManager.Instance.iapGDS;
            List<string> pids = new List<string>();
            foreach (var vo in list)
            {
                // Several table rows can share one store product ID, so IDs are deduplicated
                // before registering, because each product needs only one registration.
                string proID = getPrefabProductID(vo);
                
                if (!pids.Contains(proID))
                {
                    // getProductType returns Consumable for every type, so the subscription branch
                    // below applies only if that method changes.
                    ProductType proType = getProductType(vo.IAP_TYPE);
                    if (proType == ProductType.Subscription)
                    {
                        builder.AddProduct(proID, proType, new IDs()
                        {
                            { kProductNameAppleSubscription, AppleAppStore.Name },
                            { kProductNameGooglePlaySubscription, GooglePlay.Name }
                        });
                    }
                    else
                    {
                        builder.AddProduct(proID, proType);
                    }

                    pids.Add(proID);
                }
            }

            // Initialization completes asynchronously through OnInitialized or OnInitializeFailed.
            // Until then, getProduct returns null and purchases are refused.
            UnityPurchasing.Initialize(this, builder);
        }
    }

    public void InitIAPForUI()
    {
        // The indicator is hidden on both the success and the failure callback of the IAP list
        // request, so it is not left on screen.
        showScreenIndicator();
        NetProxy.Instance.OnIapList(delegate {
            SendNotification(new DefaultNotication("purchaseUIInitialzed"));
            hideScreenIndicator();
        }, hideScreenIndicator);
    }

    //////Interface
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Keeping both references is what turns IsInitialized true and enables getProduct and
        // purchases.
        GKLog.Printf("$$$ IAP OnInitialized");
        this.controller = controller;
        this.extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("$$$ IAP OnInitializeFailed");
        // Shows the failure reason as raw enum text, then clears the store references so
        // IsInitialized reports false.
        ToasterProxy.Instance.ShowToaster(error.ToString(), "common_tanhao", 2f);
        controller = null;
        extensions = null;
    }

    /// <summary>
    /// Buying needs an initialized store and a product the store marks as purchasable. Each failed
    /// check shows a localized notice instead of starting a purchase.
    /// </summary>
    public void BuyProductID(string productID, int iap_id)
    {
        if (IsInitialized())
        {
            Product product = getProduct(productID);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The IAP ID is recorded before InitiatePurchase so ProcessPurchase can find it
                // when the store calls back. An open entry for the same product blocks a second
                // purchase.
                if (!pendingIapDic.ContainsKey(productID))
                {
                    pendingIapDic.Add(productID, iap_id);

                    // The indicator stays up until OnPurchaseFailed or the server reply in
                    // SendPurchaseRequestToGameServer hides it.
                    showScreenIndicator();
                    controller.InitiatePurchase(product);
                }
                else
                {
                    GKAlert.Show(I18n.T("alert.notice.purchase.previous_not_completed"), I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
                }
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");

                GKAlert.Show(I18n.T("alert.notice.purchase.not_available"), I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            GKAlert.Show(I18n.T("alert.notice.purchase.order_to_purchase"), I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
        }
    }


    /// <summary>
    /// Also receives purchases the store delivers again after a restart. That is why the IAP ID is
    /// searched in three places: the in-memory dictionary, the PlayerPrefs record for the current
    /// player, and finally the data table.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        lock (e)
        {
            Debug.Log("$$$ IAP ProcessPurchase");

            // A purchase found in PlayerPrefs is already saved, so it is not written again. If no
            // ID is found there, the value stays true, and an ID found later by the table fallback
            // is saved.
            bool saveToDic = true;
            string productID = e.purchasedProduct.definition.id;
            int iap_id = 0;
            if (pendingIapDic.ContainsKey(productID))
            {
                iap_id = pendingIapDic[productID];
            }
            else
            {
                iap_id = getIapIDFromPlayerPrefs(productID);
                saveToDic = (iap_id == 0);
            }

            // The table fallback runs only when nothing at all has been saved under the
            // PlayerPrefs key. It matches a row of IAP_TYPE 4 with this product ID.
            if (iap_id == 0 && isIapSavingNotExisting())
            {
                iap_id = getNormalIapIDFromGDS(productID);
            }

            Debug.Log("$$$ IAP ProcessPurchase productID: " + productID + ", iapID:" + iap_id);

            //purchase handling
            if (iap_id == 0)
            {
                // Without an IAP ID nothing is sent to the server, and the transaction stays
                // pending with the store.
                Debug.Log("$$$ IAP ProcessPurchase can't find IAP ID for " + productID);
            }
            else
            {
                // Putting recovered purchases back into the dictionary makes BuyProductID refuse a
                // new purchase of the same product while this one is being verified.
                if (!pendingIapDic.ContainsKey(productID))
                {
                    pendingIapDic.Add(productID, iap_id);
                }

                if (saveToDic)
                {
                    savePurchasePlayerPrefs(iap_id, productID);
                }
                SendPurchaseRequestToGameServer(e.purchasedProduct, iap_id);
            }

            // Always Pending: the store keeps the transaction open until setAfterServerVerify
            // calls ConfirmPendingPurchase.
            return PurchaseProcessingResult.Pending;
        }
    }

    /// <summary>
    /// Removing the pending entry lets the player retry the same product. With a null product there
    /// is nothing to remove or name, but the indicator is still hidden.
    /// </summary>
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log("$$$ IAP OnPurchaseFailed");

        if (i != null)
        {
            string productID = i.definition.id;
            if (pendingIapDic.ContainsKey(productID))
            {
                pendingIapDic.Remove(productID);
            }
            ShowToaster(string.Format("Purchase {0} Failed. PurchaseFailureReason: {1}", i.metadata.localizedTitle, p.ToString()));
        }

        hideScreenIndicator();
    }

    /// <summary>
    /// Sends the receipt, IAP ID and transaction ID to the game server. Only its callbacks decide
    /// whether the store transaction is confirmed.
    /// </summary>
    public void SendPurchaseRequestToGameServer(Product product, int iap_id)
    {
        Debug.Log("---product.transactionID:" + product.transactionID);
        NetProxy.Instance.OnPayment(product.receipt, iap_id, product.transactionID, delegate
        {
            //product additional infomation for AppFlyer
            string productID = product.definition.id;
            string productPriceType = product.definition.type.ToString();
            string productPrice = product.metadata.localizedPrice.ToString();
            string productCurrency = product.metadata.isoCurrencyCode;

            // Reports product ID, product type, price and currency code to the AppsFlyer tracker
            // before the purchase is confirmed.
            AppsFlyer.trackPurchaseEvent(productID, productPriceType, productPrice, productCurrency);

            // Confirms with the store and removes both the pending entry and the saved PlayerPrefs
            // record for this IAP ID.
            setAfterServerVerify(product, iap_id);

            hideScreenIndicator();
            SendNotification(new DefaultNotication("purchaseComplete"));
            // The success toast is shown only when the IAP ID has a table row, using its localized
            // name.
            IapGDS gds = GDSManager.Instance.iapGDS.Find(i => i.IAP_ID == iap_id);
            if (gds != null)
            {
                Dictionary<string, object> args = new Dictionary<string, object>();
                args["name"] = I18n.T(gds.IAP_NAME);
                ShowToaster(I18n.T("toaster.purchase.successfully", args));
            }
        }, delegate(SELSAVIO.Net.ServerPacket.Error err)
        {
            // Error number 10003 is handled like a success: the purchase is confirmed and its
            // saved state cleared. Any other error leaves the transaction pending and the record
            // saved.
            if (err.error_no == 10003)
            {
                setAfterServerVerify(product, iap_id);
            }

            hideScreenIndicator();
        });
    }

    /// <summary>
    /// Known picture keys map to fixed colours whose components are byte values divided by 255, all
    /// with alpha 0.8. Any other key, including null, returns yellow.
    /// </summary>
    public UnityEngine.Color getIAPEffectColor(string picP)
    {
        UnityEngine.Color defaultColor = UnityEngine.Color.yellow;
        switch (picP)
        {
            case "beginner":
                defaultColor = new UnityEngine.Color(229f / 255, 102f / 255, 205f / 255, 0.8f);
                break;
            case "battle_surge":
                defaultColor = new UnityEngine.Color(132f / 255, 210f / 255, 226f / 255, 0.8f);
                break;
            case "christmas":
                defaultColor = new UnityEngine.Color(236f / 255, 115f / 255, 115f / 255, 0.8f);
                break;
            case "craft":
                defaultColor = new UnityEngine.Color(129f / 255, 139f / 255, 241f / 255, 0.8f);
                break;
            case "gold":
                defaultColor = new UnityEngine.Color(105f / 255, 90f / 255, 233f / 255, 0.8f);
                break;
            case "hero_gift":
                defaultColor = new UnityEngine.Color(90f / 255, 135f / 255, 239f / 255, 0.8f);
                break;
            case "kingdom_dev":
                defaultColor = new UnityEngine.Color(198f / 255, 234f / 255, 255f / 255, 0.8f);
                break;
            case "resource":
                defaultColor = new UnityEngine.Color(133f / 255, 163f / 255, 230f / 255, 0.8f);
                break;
            case "valentine":
                defaultColor = new UnityEngine.Color(214f / 255, 75f / 255, 142f / 255, 0.8f);
                break;
        }
        return defaultColor;
    }

    /// <summary>
    /// Returns Consumable for every IAP type.
    /// </summary>
    public ProductType getProductType(int iapType)
    {
        return ProductType.Consumable;
    }

    /// <summary>
    /// Uses the store's localized price text when the product is loaded.
    /// </summary>
    public string localizedPriceString(string productID)
    {
        Product product = getProduct(productID);
        if (product != null)
        {
            return product.metadata.localizedPriceString;
        }
        // Shown before the store has loaded, or when the product is unknown. The package prefix is
        // swapped for a dollar sign, so "com.elvaza.rok.4_99" becomes "$4_99".
        return productID.Replace("com.elvaza.rok.", "$");
    }

    /// <summary>
    /// The store product ID comes from the IAP_DEMAND column of the table row.
    /// </summary>
    public string getPrefabProductID(IapVO iap)
	{
        return getPrefabProductID(iap.IapGDS);
	} 
	
	public string getPrefabProductID(IapGDS iap)
	{
        return iap.IAP_DEMAND;
	}

    /// <summary>
    /// Returns null before initialization; after it, the store's lookup may also yield null for an
    /// unregistered ID.
    /// </summary>
    public Product getProduct(string productID)
    {
        if (controller != null)
        {
            return controller.products.WithID(productID);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Both references are set together in OnInitialized and cleared together in
    /// OnInitializeFailed.
    /// </summary>
    private bool IsInitialized()
    {
        return controller != null && extensions != null;
    }

    #region browser

    public void showScreenIndicator()
    {
        // Show and hide send separate notifications, so every show needs a matching hide on each
        // path.
        SendNotification(new ScreenIndicatorNotification("show_screen_indicator", true));
    }

    public void hideScreenIndicator()
    {
        SendNotification(new ScreenIndicatorNotification("hide_screen_indicator", true));
    }

    #endregion browser


    #region app特殊处理逻辑

    /// <summary>
    /// One PlayerPrefs key holds pending purchases for all players on the device, grouped under
    /// each player ID.
    /// </summary>
    public string getPurchasePlayerPrefsKey()
    {
        return "UNITY_ANDROID_GOKPurchasePending";
    }

    //{PlayerId:{iapID:productID}}
    public void savePurchasePlayerPrefs(int iapID, string productID)
    {
        // A missing or unreadable stored value starts an empty map, through getPrefsArgs.
        string prefsKey = getPurchasePlayerPrefsKey();
        string prefsValue = PlayerPrefs.GetString(prefsKey);

        Dictionary<string, object> args = getPrefsArgs(prefsValue);

        string playerID = PlayerProxy.Instance.playerId.ToString();
        string key = iapID.ToString();
        if (!args.ContainsKey(playerID))
        {
            Dictionary<string, object> map = new Dictionary<string, object>();
            map[key] = productID;
            args.Add(playerID, map);
        }
        else
        {
            Dictionary<string, object> map = (Dictionary<string, object>)args[playerID];
            // An existing entry for an IAP ID is kept rather than overwritten, so the first
            // product ID saved for it stays until deletePurchasePlayerPrefs removes it.
            if (!map.ContainsKey(key))
            {
                map[key] = productID;
            }
        }

        PlayerPrefs.SetString(prefsKey, JsonWriter.Serialize(args));
    }

    /// <summary>
    /// Removes only the current player's entry for this IAP ID and rewrites the JSON only when
    /// something was removed. The empty player map is left in place.
    /// </summary>
    public void deletePurchasePlayerPrefs(int iapID)
    {
        string prefsKey = getPurchasePlayerPrefsKey();
        string prefsValue = PlayerPrefs.GetString(prefsKey);
        if (!string.IsNullOrEmpty(prefsValue))
        {
            Dictionary<string, object> args = JsonReader.Deserialize<Dictionary<string, object>>(prefsValue);
            if (args == null) args = new Dictionary<string, object>();

            string playerID = PlayerProxy.Instance.playerId.ToString();
            if (args.ContainsKey(playerID))
            {
                Dictionary<string, object> map = (Dictionary<string, object>)args[playerID];
                string key = iapID.ToString();
                if (map.ContainsKey(key))
                {
                    map.Remove(key);

                    PlayerPrefs.SetString(prefsKey, JsonWriter.Serialize(args));
                }
            }
        }
    }

    /// <summary>
    /// Searches only the current player's map and returns the first IAP ID whose saved product ID
    /// matches, or 0 when none does. Keys are stored as text and parsed back to int.
    /// </summary>
    public int getIapIDFromPlayerPrefs(string productID)
    {
        int iapID = 0;

        string prefsKey = getPurchasePlayerPrefsKey();
        string prefsValue = PlayerPrefs.GetString(prefsKey);
        if (!string.IsNullOrEmpty(prefsValue))
        {
            Dictionary<string, object> args = JsonReader.Deserialize<Dictionary<string, object>>(prefsValue);
            if (args == null) args = new Dictionary<string, object>();

            string playerID = PlayerProxy.Instance.playerId.ToString();
            if (args.ContainsKey(playerID))
            {
                Dictionary<string, object> map = (Dictionary<string, object>)args[playerID];
                foreach(KeyValuePair<string, object> kv in map)
                {
                    if ((string)kv.Value == productID)
                    {
                        iapID = System.Convert.ToInt32(kv.Key);
                        break;
                    }
                }
            }
        }

        Debug.Log("----get IapID:" + iapID + ",productID:" + productID);

        return iapID;
    }

    /// <summary>
    /// Checks the whole stored string, not the current player. After any save, the value stays
    /// non-empty JSON even when entries are deleted, so from then on this returns false.
    /// </summary>
    public bool isIapSavingNotExisting()
    {
        string prefsKey = this.getPurchasePlayerPrefsKey();
        string prefsValue = PlayerPrefs.GetString(prefsKey);
        return string.IsNullOrEmpty(prefsValue);
    }

    /// <summary>
    /// Only rows of IAP_TYPE 4 are candidates; the first row with this product ID wins, and 0 means
    /// none was found.
    /// </summary>
    public int getNormalIapIDFromGDS(string productID)
    {
        int iapID = 0;

        List<IapGDS> gdsList = GDSManager.Instance.iapGDS;
        IapGDS gds = gdsList.Find(i => i.IAP_DEMAND == productID && i.IAP_TYPE == 4);
        if (gds != null)
        {
            iapID = gds.IAP_ID;
        }

        return iapID;
    }

    /// <summary>
    /// This step must follow server verification: confirming earlier would close the store
    /// transaction before the server has credited it. controller must still be set here.
    /// </summary>
    private void setAfterServerVerify(Product product, int iap_id)
    {
        string productID = product.definition.id;

        if (pendingIapDic.ContainsKey(productID))
        {
            pendingIapDic.Remove(productID);
        }

        deletePurchasePlayerPrefs(iap_id);

        controller.ConfirmPendingPurchase(product);
    }


    #endregion app特殊处理逻辑

    #region AssetBundleTexture

    /// <summary>
    /// The three public variants differ only in the size suffix added to the picture name: "_l",
    /// "_m" or "_s".
    /// </summary>
    public void setLargeAssetBundleTexture(UnityEngine.Object obj, UITexture texture, string gdsPic)
    {
        setAssetBundleTexture(obj, texture, gdsPic, "_l");
    }

    public void setMiddleAssetBundleTexture(UnityEngine.Object obj, UITexture texture, string gdsPic)
    {
        setAssetBundleTexture(obj, texture, gdsPic, "_m");
    }

    public void setSmallAssetBundleTexture(UnityEngine.Object obj, UITexture texture, string gdsPic)
    {
        setAssetBundleTexture(obj, texture, gdsPic, "_s");
    }

    private void setAssetBundleTexture(UnityEngine.Object obj, UITexture texture, string gdsPic, string ext)
    {
        // An empty picture name skips loading and the indicator entirely.
        if (!string.IsNullOrEmpty(gdsPic))
        {
            string assetName = gdsPic + ext;
            if (obj is IAPItem)
            {
                // For IAPItem targets a loading indicator keyed by the asset name is placed on the
                // item's own indicator object. The UIPanel is destroyed there first.
                var indicatorVO = new NetIndicatorVO
                {
                    trigger = (obj as IAPItem).indicator,
                    POS = INDICATOR_POS.CUSTOM,
                    Mask = false,
                    isCollider = false
                };
                GameObject.Destroy(indicatorVO.trigger.GetComponent<UIPanel>());
                NetIndicatorManager.Instance.ShowIndicator(assetName, indicatorVO);
            }
            // Loading is asynchronous, and the callback may run after the IAPItem has been reused
            // for another offer.
            ResourceManager.Instance.getBundleAssets(obj, assetName, typeof(Texture2D), (UnityEngine.Object result) =>
            {
                if (result != null)
                {
                    bool canSetTexture = true;
                    if (obj is IAPItem)
                    {
                        string currentGdsPic = null;
                        IAPItemData itemData = (obj as IAPItem).itemData;
                        if (itemData != null && itemData.voList != null && itemData.voList.Count > 0 && itemData.voList[0].IapGDS != null)
                        {
                            currentGdsPic = itemData.voList[0].IapGDS.IAP_PIC_P;
                            if (string.IsNullOrEmpty(currentGdsPic))
                            {
                                currentGdsPic = null;
                            }
                        }

                        // The texture is applied only if the loaded asset's name starts with the
                        // item's current picture. For example, a result named "gold_m" is dropped
                        // if the item now shows "craft". In that case the method returns before
                        // hiding the indicator.
                        if (currentGdsPic == null || !result.name.StartsWith(currentGdsPic))
                        {
                            canSetTexture = false;
                        }
                    }

                    if (!canSetTexture)
                    {
                        return;
                    }

                    // Non-IAPItem targets skip the picture check and always receive a loaded
                    // texture.
                    NetIndicatorManager.Instance.HideIndicator(assetName);
                    (texture as UIWidget).mainTexture = result as Texture2D;
                }
            }, string.Empty, false);
        }
    }

    #endregion AssetBundleTexture


    #region month card

    /// <summary>
    /// True when either card can be claimed now.
    /// </summary>
    public bool isWeekMonthCardClaim()
    {
        return isWeekCardClaim() || isMonthCardClaim();
    }

    public bool isWeekCardClaim()
    {
        if (IS_CARD_TEST_MODE)
        {
            return isMinuteClaim(weekly_card_draw_time, weekly_card_end_time);
        }
        else
        {
            return isDayClaim(weekly_card_draw_time, weekly_card_end_time);
        }
    }

    public bool isMonthCardClaim()
    {
        if (IS_CARD_TEST_MODE)
        {
            return isMinuteClaim(monthly_card_draw_time, monthly_card_end_time);
        }
        else
        {
            return isDayClaim(monthly_card_draw_time, monthly_card_end_time);
        }
    }


    /// <summary>
    /// A claim is allowed once the whole number of days left has dropped since the last draw. For
    /// example, with the draw at 199,999 seconds before the end, that is day 2 (199,999 / 86,400).
    /// At 99,999 seconds before the end it is day 1, so the result is true. At 189,999 seconds it
    /// is still day 2, so the result is false. The -1 makes an exact day boundary count with the
    /// day before it.
    /// </summary>
    private bool isDayClaim(int drawTime, int endTime)
    {
        if (endTime == 0) return false;

        if (Settings.ServerTime >= endTime) return false;

        int currentTimeDiff = endTime - Settings.ServerTime - 1;
        int drawTimeDiff = endTime - drawTime - 1;

        if (currentTimeDiff < drawTimeDiff && currentTimeDiff / 24 / 60 / 60 != drawTimeDiff / 24 / 60 / 60)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same rule as isDayClaim with 60-second units. There is no early return for an expired end
    /// time, so the time comparison alone decides.
    /// </summary>
    public bool isMinuteClaim(int drawTime, int endTime)
    {
        if (endTime == 0) return false;

        int currentTimeDiff = endTime - Settings.ServerTime - 1;
        int drawTimeDiff = endTime - drawTime - 1;

        if (currentTimeDiff < drawTimeDiff && currentTimeDiff / 60 != drawTimeDiff / 60)
        {
            return true;
        }

        return false;
    }

    public int getRemainWeekTime()
    {
        return getRemainTime(weekly_card_end_time);
    }

    public int getRemainMonthTime()
    {
        return getRemainTime(monthly_card_end_time);
    }

    /// <summary>
    /// Returns whole days or whole minutes, depending on test mode.
    /// </summary>
    public int getRemainTime(int endTime)
    {
        if (IS_CARD_TEST_MODE)
        {
            return getRemainMinutes(endTime);
        }
        else
        {
            return getRemainDays(endTime);
        }
    }

    public int getRemainMinutes(int endTime)
    {
        int nodeSeconds = endTime - Settings.ServerTime;
        // Rounds up partial minutes: 125 seconds gives 2 + 1 = 3, and exactly 120 gives 2.
        return nodeSeconds / 60 + (nodeSeconds % 60 == 0 ? 0 : 1);
    }

    public int getRemainDays(int endTime)
    {
        int nodeSeconds = endTime - Settings.ServerTime;
        // Rounds up partial days: 90,000 seconds gives 1 + 1 = 2, and exactly 86,400 gives 1.
        return nodeSeconds / 24 / 60 / 60 + (nodeSeconds % (24 * 60 * 60) == 0 ? 0 : 1);
    }

    public int getNextSeconds()
    {
        if (IS_CARD_TEST_MODE)
        {
            return Utils.getToNextMinuteSeconds();
        }
        else
        {
            return Utils.getToNextDaySeconds();
        }
    }

    /// <summary>
    /// Subtracts the day already claimed and clamps at zero: 3 becomes 2, and 0 or 1 becomes 0.
    /// </summary>
    public int setClaimedRemainTime(int remainDay)
    {
        return Math.Max((remainDay - 1), 0);
    }

    /// <summary>
    /// Stores today's server-date marker for the current player, replacing any earlier marker, so
    /// the card window counts as shown for the rest of that day.
    /// </summary>
    public void saveMonthCardShowPlayerPrefs()
    {
        string prefsKey = getMonthCardShowPlayerPrefsKey();
        string prefsValue = PlayerPrefs.GetString(prefsKey);

        var args = getPrefsArgs(prefsValue);

        string playerID = PlayerProxy.Instance.playerId.ToString();
        string value = currentMonthCardShowPlayerPrefsData();
        if (!args.ContainsKey(playerID))
        {
            args.Add(playerID, value);
        }
        else
        {
            args[playerID] = value;
        }

        PlayerPrefs.SetString(prefsKey, JsonWriter.Serialize(args));
    }

    /// <summary>
    /// Returns an empty string when this player has never saved a marker, so it never equals the
    /// current marker.
    /// </summary>
    public string getMonthCardShowPlayerPrefs()
    {
        string prefsKey = getMonthCardShowPlayerPrefsKey();
        string prefsValue = PlayerPrefs.GetString(prefsKey);

        var args = getPrefsArgs(prefsValue);

        string playerID = PlayerProxy.Instance.playerId.ToString();
        if (!args.ContainsKey(playerID))
        {
            return string.Empty;
        }
        return (string)args[playerID];
    }


    /// <summary>
    /// True only when the saved marker matches today's year and day of year by server time.
    /// </summary>
    public bool isShowedMonthCardWindow()
    {
        string currentPrefsData = Instance.getMonthCardShowPlayerPrefs();
        string currentFormatData = Instance.currentMonthCardShowPlayerPrefsData();
        return (currentPrefsData == currentFormatData);
    }

    public string currentMonthCardShowPlayerPrefsData()
    {
        DateTime dateTime = Settings.ServerTime.ToDateTime();
        // The marker is the year and day of year joined by an underscore, so it changes once per
        // server day.
        return getMonthCardShowPlayerPrefsData(dateTime.Year, dateTime.DayOfYear);
    }


    public string getMonthCardShowPlayerPrefsData(int year, int dayofyear)
    {
        return year + "_" + dayofyear;
    }

    public string getMonthCardShowPlayerPrefsKey()
    {
        return "UNITY_ANDROID_GOKMonthCardShow";
    }

    /// <summary>
    /// Turns an empty or unparsable stored value into an empty map, so callers can add entries
    /// directly.
    /// </summary>
    private Dictionary<string, object> getPrefsArgs(string prefsValue)
    {
        Dictionary<string, object> args = null;
        if (!string.IsNullOrEmpty(prefsValue))
        {
            args = JsonReader.Deserialize<Dictionary<string, object>>(prefsValue);
        }
        if (args == null)
        {
            args = new Dictionary<string, object>();
        }
        return args;
    }

    #endregion month card


	#region UnityPurchasing

    //Apple,GooglePlay
	public static string kProductIDConsumable = "consumable";
	/// <summary>
	/// These generic IDs and the subscription mapping are registered only by InitializePurchasing.
	/// InitIAPForLogic registers table product IDs instead.
	/// </summary>
	public static string kProductIDNonConsumable = "nonconsumable";
	public static string kProductIDSubscription = "subscription";

	// Apple App Store-specific product identifier for the subscription product.
	private static string kProductNameAppleSubscription =  "com.unity3d.subscription.new";

	// Google Play Store-specific product identifier subscription product.
	private static string kProductNameGooglePlaySubscription =  "com.unity3d.subscription.original";


	/// <summary>
	/// Registers three fixed products and starts the store with this proxy as listener. It returns
	/// early once the store references are set.
	/// </summary>
	public void InitializePurchasing() 
	{
		if (IsInitialized())
		{
			return;
		}

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		builder.AddProduct(kProductIDConsumable, ProductType.Consumable);
		builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
		builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs(){
			{ kProductNameAppleSubscription, AppleAppStore.Name },
			{ kProductNameGooglePlaySubscription, GooglePlay.Name },
		});

		UnityPurchasing.Initialize (this, builder);
	}

	/// <summary>
	/// Unlike the public overload, this one records no pending IAP ID and shows no indicator, so
	/// ProcessPurchase cannot match the purchase to an IAP ID.
	/// </summary>
	private void BuyProductID(string productId)
	{
		if (IsInitialized())
		{
			Product product = controller.products.WithID(productId);
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				controller.InitiatePurchase(product);
			}
			else
			{
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

	/// <summary>
	/// Apple platforms only. The restore result is only logged, and restored transactions reach
	/// ProcessPurchase like new ones.
	/// </summary>
	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");
			var apple = extensions.GetExtension<IAppleExtensions> ();
			// The callback gets only a success flag; the purchases themselves are delivered
			// through ProcessPurchase.
			apple.RestoreTransactions((result) => {
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		} else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	/// <summary>
	/// Only logs which generic product arrived, and returns Complete, which tells the store the
	/// transaction is finished, with no server check.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase1(PurchaseEventArgs args) { 

		// A consumable product has been purchased by this user.
		if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		// Or ... a non-consumable product has been purchased by this user.
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		// Or ... a subscription product has been purchased by this user.
		else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
		}
		// Or ... an unknown product has been purchased by this user.
		else 
		{
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		}

		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Is useful when saving purchased products to the
		// cloud, and when that save is delayed. 
		return PurchaseProcessingResult.Complete;
	}
	#endregion UnityPurchasing
}
