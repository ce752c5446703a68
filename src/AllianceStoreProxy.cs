/*
 * Builds the alliance store tabs and runs purchases. Item definitions come from GDSManager's
 * allianceStoreGDS and are filtered by the player's castle level; for server-stocked tabs they are
 * merged with counts from NetProxy. A purchase opens the shared buy window with a BuyItemVO whose
 * handler picks the request by payment type, then runs the caller's callback and a success
 * toaster. GetStoreList and GetCataLogList build different tab layouts from the same definitions.
 */
using SELSAVIO.I18N;
using UnityEngine;
using SELSAVIO.MVC;
using WelveLia;
using System;
using System.Collections.Generic;
using GKServer;

public class AllianceStoreProxy : Proxy
{
	public new const string NAME = "AllianceStoreProxy";
	public AllianceStoreProxy():base(NAME){
		
	}

	#region Proxy
	public static AllianceStoreProxy Instance
	{
		get{
			return Facade.Instance.RetrieveProxy(NAME) as AllianceStoreProxy;
		}
	}
	public override void OnRegister()
	{

	}
	
	public override void OnRemove()
	{
		
	}
	#endregion

    /// <summary>
    /// Definitions with a CATALOG_TAB of this value or higher go into the catalog layout.
    /// </summary>
    private const int CATALOG = 20; //分类版 首页商店

	/// <summary>
	/// Buys the alliance store item.
	/// </summary>
	/// <param name="id"></param>
	/// <param name="type">Type. 0 充值道具 1 特权标签</param>
	/// <param name="price">Price.</param>
	public void BuyAllianceStoreItem(int id, int type, int price, int number, Action callBack)
	{
		// Type 0 pays with the player's loyalty and any other type with alliance funds. The
		// window's maximum count is balance divided by unit price; for example, 1000 loyalty at
		// price 300 allows 3.
		int totalCoin = type == 0 ? PlayerProxy.Instance.Loyalty : AllianceProxy.Instance.AllianceFunds;
        BuyItemVO buyItemVO = new BuyItemVO();

		buyItemVO.itemId = id;
		buyItemVO.use = 0;
		buyItemVO.price = price;
		buyItemVO.total = totalCoin/buyItemVO.price;
		buyItemVO.totalCoin = totalCoin;
		buyItemVO.icoSign = type == 0 ? "common_sliver" : "common_gold";
        // Shows how many are owned unless number is -1.
        buyItemVO.warning = number == -1 ? string.Empty : I18n.T("common.alliancestoreitemown")+": " + number;

		buyItemVO.BuyItemHandler = delegate(int itemId, int count) {
			if (type == 0) {
				// The cost sent is count times the unit price. Type 0 buys from the alliance shop,
				// while other types buy a catalog item into the alliance shop.
				NetProxy.Instance.BuyAllianceShopItem(PlayerProxy.Instance.allianceID, itemId, count, count * price, () => {
                    callBack();
					this.ShowToaster( itemId, count );
				});
			} else {
				NetProxy.Instance.BuyCatalogToAllianceShop(PlayerProxy.Instance.allianceID, itemId, count, count * price, () => {
                    callBack();
					this.ShowToaster( itemId, count );
				});
			}
		};

		QuickWindow.instance.Show("buyitem_window_content", buyItemVO );

	}

	private void ShowToaster( int itemId, int count ) {
		
		// Looks the item up again by id, so the toaster's name and icon come from the item
		// definition rather than the store entry.
		ItemVO item = ItemProxy.Instance.getGdsItemVO(itemId);

		var dict = new Dictionary<string, object>();
		dict["itemname"] = item.name;
		dict["count"] = count;

		string content = I18n.T("toaster.item.purchase.successfully",dict);

		ToasterProxy.Instance.ShowToaster(content, item.getIcoPath());
	}

	//GetStoreList 与  GetCatalogList 二选一
	
	/// <summary>
	/// 从服务器拿数据，合并后显示(充值道具、联盟商店)
	/// </summary>
	/// <returns>The store list.</returns>
    public void GetStoreList(Action<List<AllianceStoreVO>> callBack)
	{
        // The castle level is read once, before the request, and the closure below filters with
        // that same value.
        int castleLevel = CityProxy.Instance.City.getCastleBuilding().level;

		List<AllianceStoreVO> storeList = new List<AllianceStoreVO>();
		
		//生成充值道具数据
		List<AllianceStoreGDS> gdsList = GDSManager.Instance.allianceStoreGDS;
		AllianceStoreVO storeVO = new AllianceStoreVO();
		//构造充值道具
		storeVO.catalog = 10;
		// Only tab 10 definitions become the first, locally built group. Their number is -1, so no
		// owned count is shown.
		foreach(AllianceStoreGDS gds in gdsList){
			int catalog = gds.CATALOG_TAB;
			if(catalog == 10){
				AllianceStoreItemVO itemVO = new AllianceStoreItemVO();
				itemVO.id = gds.ID;
				itemVO.order = gds.ORDER;
				itemVO.loyalty_price = gds.LOYALTY_PRICE;
				itemVO.funds_price = gds.FUNDS_PRICE;
				itemVO.number = -1;
				itemVO.catalog = gds.CATALOG_TAB;
				storeVO.storeItems.Add(itemVO);
			}
		}

		storeVO.storeItems = storeVO.storeItems.FindAll( item => {
			return item.UnlockLevel <= castleLevel;
		});

		storeList.Add(storeVO);

		// The callback fires only from the server reply. Callers get the local group first and the
		// stocked group, if any, second.
		NetProxy.Instance.GetAllianceStoreList(
			PlayerProxy.Instance.allianceID, 
			(List<ApiShopItemVO> itemList) => {
				
				storeVO = new AllianceStoreVO();
				storeVO.catalog = 0;
				
				foreach(ApiShopItemVO item in itemList){
					// Entries with zero stock are skipped, and the stocked group is added only if
					// something remains after the level filter.
					if(item.count > 0){
						AllianceStoreGDS gds = GDSManager.Instance.allianceStoreGDS.Find(s => {return s.ID == item.item_id;});
						AllianceStoreItemVO itemVO = new AllianceStoreItemVO();
						itemVO.id = item.item_id;
						itemVO.order = gds.ORDER;
						itemVO.loyalty_price = gds.LOYALTY_PRICE;
						itemVO.funds_price = gds.FUNDS_PRICE;
						itemVO.number= item.count;
						itemVO.catalog = 0; 
						storeVO.storeItems.Add(itemVO);
					}
				}

				storeVO.storeItems = storeVO.storeItems.FindAll(h => {
					return h.UnlockLevel <= castleLevel;
				});

				if(storeVO.storeItems.Count > 0){
					storeList.Add(storeVO);
				}

				if (null != callBack)
				{
					callBack( storeList );
				}
				
			}
		);
    }

    // 构造分类版 首页商店的对象
	public List<AllianceStoreVO> GetCataLogList(List<ApiShopItemVO> itemList)
	{
        int castleLevel = CityProxy.Instance.City.getCastleBuilding().level;
		List<AllianceStoreVO> result = new List<AllianceStoreVO> ();
		List<AllianceStoreGDS> gdsList = GDSManager.Instance.allianceStoreGDS;
		Dictionary<int, AllianceStoreVO> resultDict = new Dictionary<int, AllianceStoreVO>();
		foreach(AllianceStoreGDS gds in gdsList){
			int catalog = gds.CATALOG_TAB;
			AllianceStoreVO storeVO = null;
            if (catalog >= CATALOG)
            {
                if (resultDict.ContainsKey(catalog))
                {
                    storeVO = resultDict[catalog];
                }
                else
                {
                    storeVO = new AllianceStoreVO();
                    storeVO.catalog = catalog;
                    resultDict.Add(catalog, storeVO);
                }
                AllianceStoreItemVO itemVO = new AllianceStoreItemVO();
                itemVO.id = gds.ID;
                itemVO.order = gds.ORDER;
                itemVO.loyalty_price = gds.LOYALTY_PRICE;
                itemVO.funds_price = gds.FUNDS_PRICE;
                // When stock data is present, an item missing from it keeps number -1; when there
                // is no stock data at all, every item gets 0.
                if (itemList != null && itemList.Count > 0)
                {
                    ApiShopItemVO item = itemList.Find(s => { return s.item_id == gds.ID; });
                    if (item != null)
                    {
                        itemVO.number = item.count;
                    }
                }
                else
                {
                    itemVO.number = 0;
                }
                itemVO.catalog = gds.CATALOG_TAB;
                storeVO.storeItems.Add(itemVO);
            }
		}
		
		foreach(KeyValuePair<int, AllianceStoreVO> kvs in resultDict){
			
			// 根据等级过滤
			kvs.Value.storeItems = kvs.Value.storeItems.FindAll( item => {
				return item.UnlockLevel <= castleLevel;
			});
			
			result.Add(kvs.Value);
		}
		
		// Orders tabs by ascending catalog, so the result does not depend on the dictionary's
		// order.
		result.Sort(delegate (AllianceStoreVO a, AllianceStoreVO b) {
			int i = 1;
			if (a.catalog > b.catalog) {
				i = 1;
			}
			
			if (a.catalog == b.catalog) {
				i = 0;
			}
			
			if (a.catalog < b.catalog) {
				i = -1;
			}
			
			return i;
		});
		
		return result;
	}

	public void SeedAllianceStoreItem( ApiShopItemVO shop_item ){
		
	}

	public void GetTotalHistory(Action<List<ApiAllianceShopVO>> callback) {
		
		NetProxy.Instance.GetAllianceStoreTotalHistoryList( PlayerProxy.Instance.allianceID, callback );
	}
	
	public void GetBuyHistory(Action<List<ApiAllianceShopBuyVO>> callback) {
		
		NetProxy.Instance.GetAllianceStoreBuyHistoryList( PlayerProxy.Instance.allianceID, callback );
	}
}
