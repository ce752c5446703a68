/*
 * Keeps the client's item state and runs item purchase and use requests. Two dictionaries hold the
 * data: one with every item defined in the GDS data tables, seeded once by SeedGdsItems, and one
 * with the player's owned counts, seeded and updated from server payloads. A buy or use request
 * goes from netItem through checkUse, which may open a confirmation dialog, and then to setItem,
 * which picks the NetProxy call for the item ID. Each success path ends in setItemCallback, which
 * shows a toaster and runs the caller's callback. The remaining helpers load icons, pool grid
 * cells by component type, colour labels and map remaining time to speed-up items.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using WelveLia;
using GKServer;
using SELSAVIO.I18N;

public class ItemProxy : Proxy
{
    /// <summary>
    /// Registration key for the facade; Instance looks the proxy up under this name.
    /// </summary>
    public new const string NAME = "ItemProxy";

	#region ITEMS
	public const int ID_CHANGE_NAME     = 40101;     //change name
	public const int ID_CHANGE_AVATAR   = 40102;     //changge avatar

	public const int ID_SKILL_RESET     = 20401; //仁政重置 player skill reset
	public const int ID_MONSTER_SKILL_RESET = 20402;

	public const int ID_ADD_STAMINA_10  = 20301;
	public const int ID_ADD_STAMINA_20  = 20302;
	public const int ID_ADD_STAMINA_50  = 20303;
	public const int ID_ADD_STAMINA_100 = 20304;
	public const int ID_ADD_STAMINA_500 = 20305;

	public const int ID_MARCH_SPEED_UP_25  = 20101;
	public const int ID_MARCH_SPEED_UP_50  = 20102;
	
	public const int ID_MARCH_RECALL   = 20201;

	public const int ID_RANDOM_TELEPORT_CITY = 20001;
	public const int ID_ADVANCED_TELEPORT_CITY = 20002;
	public const int ID_BEGINNER_TELEPORT_CITY = 20003;

	public const int ID_ADD_MARCH_MAX_25P_4H = 30201;

	public const int ID_FILL_UP_DURABILITY = 40301;      //****** fill up durability
	public const int ID_FILL_UP_DEFENSE = 40302;      //****** fill up durability

    public const int ID_RALLY_WARRANT = 40601;      //****** Rally attack warrant

    public const int ID_HALLOFWAR_WARFLAG = 40401;      //****** Hall of War  item

	//Speed up
	public const int ID_SPEED_UP_1 = 40001;
	public const int ID_SPEED_UP_2 = 40002;
	public const int ID_SPEED_UP_3 = 40003;
	public const int ID_SPEED_UP_4 = 40004;
	public const int ID_SPEED_UP_5 = 40005;
	public const int ID_SPEED_UP_6 = 40006;
	public const int ID_SPEED_UP_7 = 40007;
	public const int ID_SPEED_UP_8 = 40008;
	public const int ID_SPEED_UP_9 = 40009;
	public const int ID_SPEED_UP_10 = 40010;
	public const int ID_SPEED_UP_11 = 40011;

	//Kingdow protect
	public const int ID_PROTECT_8H = 30001;
	public const int ID_PROTECT_24H = 30002;
	public const int ID_PROTECT_3D = 30003;

	// 采集增益
	public const int ID_UP_WOOD_100P_24H = 31001; // 24小时 木头     
	public const int ID_UP_WOOD_100P_7D  = 31002; // 7天 木头         
	public const int ID_UP_FOOD_100P_24H = 31101; // 24小时 食物      
	public const int ID_UP_FOOD_100P_7D  = 31102; // 7天 食物         
	public const int ID_UP_STONE_100P_24H = 31201; // 24小时 石头      
	public const int ID_UP_STONE_100P_7D  = 31202; // 7天 石头         
	public const int ID_UP_ORE_100P_24H = 31301; // 24小时 金        
	public const int ID_UP_ORE_100P_7D  = 31302; // 7天 金           

	//VIP 相关
	public const int ID_VIP_POINT_5 = 40701;
	public const int ID_VIP_POINT_10 = 40702;
	public const int ID_VIP_POINT_100 = 40703;
	public const int ID_VIP_POINT_300 = 40704;
	public const int ID_VIP_POINT_1000 = 40705;

	public const int ID_VIP_ACTIVE_30MIN = 40801;
	public const int ID_VIP_ACTIVE_1H = 40802;
	public const int ID_VIP_ACTIVE_1D = 40803;
	public const int ID_VIP_ACTIVE_7D = 40804;
	public const int ID_VIP_ACTIVE_30D = 40805;

	//联盟任务刷新
	public const int ID_ALLIANCE_TASK_REFRESH = 41102;

	//选择目击点
	public const int ID_VIEW_POINT_10 = 41001;
	public const int ID_VIEW_POINT_100 = 41002;
	public const int ID_VIEW_POINT_1000 = 41003;

	//登陆宝箱
	public const int ID_LOGIN_CHEST_1D = 40901;
	public const int ID_LOGIN_CHEST_3D = 40902;
    public const int ID_LOGIN_CHEST_6D = 40903;
	public const int ID_LOGIN_CHEST_7D = 40904;
	public const int ID_LOGIN_CHEST_15D = 40905;
	public const int ID_LOGIN_CHEST_30D = 40906;
	public const int ID_LOGIN_CHEST_90D = 40907;
	public const int ID_LOGIN_CHEST_180D = 40908;
	public const int ID_LOGIN_CHEST_365D = 40909;

	//宝箱
	public const int ID_CHEST_GREEN = 81101;
	public const int ID_CHEST_BLUE  = 81102;
	public const int ID_CHEST_PURPLE= 81103;
	public const int ID_CHEST_RED   = 81104;
	
	public const int ID_CHEST_MONSTER_WHITE = 81201;
	public const int ID_CHEST_MONSTER_GREEN = 81202;

	public const int ID_CHEST_MUST_WHITE = 81301;
	public const int ID_CHEST_MUST_GREEN = 81302;
	public const int ID_CHEST_MUST_BLUE  = 81303;

	//礼包
	public const int ID_PACKS_HERO    = 82001;
	public const int ID_PACKS_BRAVE   = 82002;
	public const int ID_PACKS_LOYALTY = 82003;

	#endregion 

	/// <summary>
	/// Return codes of checkUse. Zero lets netItem go straight on to setItem; any positive value
	/// stops the request, and some values open a confirmation dialog first.
	/// </summary>
	public const int USE_STATE_OK = 0;
	public const int USE_STATE_FULL_WARNING = 1;
	public const int USE_STATE_BUFF_CONFIRM = 2;
	public const int USE_STATE_SKILLRESET_WARNING = 3;
	public const int USE_STATE_MONSTERSKILLRESET_WARNING = 4;
	public const int USE_STATE_TELEPORT_CITY_CONFIRM = 5;
	public const int USE_STATE_NO_FARM_WARNING = 6;
	public const int USE_STATE_NO_LOGGINGCAMP_WARNING = 7;
	public const int USE_STATE_NO_QUARRY_WARNING = 8;
	public const int USE_STATE_NO_MINE_WARNING = 9;
	public const int USE_STATE_OVER_WARNING = 10;
	public const int USE_STATE_BEGINNER_TELEPORT_CITY_CONFIRM = 11;
	public const int USE_STATE_OVER_VIEWPOINT_WARNING = 12;

	public const int ID_UNLOCK_STORAGEBOX_SLOT = 40501; // 解锁储物箱栏位

	/// <summary>
	/// Seconds of build time that are free without any item (300 s); getBuildingFreeTime adds the
	/// VIP bonus to it and ID_SPEED_UP_11 converts to multiples of it.
	/// </summary>
	public const int BUILDING_FREE_TIME = 300; //5分钟，建筑免费时间

	/// <summary>
	/// Normal colour for an affordable price label, RGB 211/141/18 scaled to the 0..1 range Unity
	/// colours use; setPrice switches to red when gold is short.
	/// </summary>
	private readonly Color PRICE_COLOR = new Color(211f / 255f, 141f / 255f, 18f / 255f);

	/// <summary>
	/// Owned items keyed by item ID. SeedPlayerItem removes an entry when its count reaches 0, so
	/// every seeded entry holds a positive count.
	/// </summary>
	private Dictionary<int, ItemVO> _playItems = new Dictionary<int, ItemVO>();
	/// <summary>
	/// Every GDS-defined item at count 0, keyed by ID as long; it is the reference table for names,
	/// icons, useable flags and unlock levels.
	/// </summary>
	private Dictionary<long, ItemVO> _gdsItems = new Dictionary<long, ItemVO>();

	/// <summary>
	/// Useable GDS items grouped by the type derived from ID / 100; built only by SeedGdsItems.
	/// </summary>
	private Dictionary<ItemTypeConstants, List<ItemVO>> _typeItems = new Dictionary<ItemTypeConstants, List<ItemVO>>();

	/// <summary>
	/// Per-type cap on pooled grid cells; cacheGridItem destroys any cell beyond it.
	/// </summary>
	private const int CACHE_MAX = 8; //缓存的最大数目
	/// <summary>
	/// Pools of inactive grid cell transforms keyed by component type, filled by cacheGridItem and
	/// drained by the get*Object methods.
	/// </summary>
	Dictionary<Type, Stack<Transform>> gridItemCache = new Dictionary<Type, Stack<Transform>> ();

	/// <summary>
	/// The request most recently passed to netItem; confirmCallback replays it after a dialog and
	/// setItemCallback reads it to build its toaster, so a newer request overwrites what an older
	/// pending one will read.
	/// </summary>
	private int currentItemID;
	private int currCount;
	private bool isBuy;
	private bool isUse;
	private object currObj;
	/**
	 * item vo : { id, count}
	 **/
	public ItemProxy() : base(NAME) { }

	public override void OnRegister()
	{
		
	}

	public override void OnRemove() {		
	}

	/// <summary>
	/// Looks the proxy up through the facade on every access; it is null before registration, or
	/// when another object is registered under NAME.
	/// </summary>
	public static ItemProxy Instance
	{
		get {
			return Facade.Instance.RetrieveProxy(NAME) as ItemProxy;
		}
	}

	/// <summary>
	/// Keys arrive as numeric strings; Convert.ToInt32 throws on a key that is not a number. A null
	/// map is ignored.
	/// </summary>
	public void SeedPlayerItems(Dictionary<string, int> items)
	{
		if (items == null) {
			return;
		}

		foreach (var kvalue in items) {
			int id = Convert.ToInt32(kvalue.Key);
			int count = kvalue.Value;
			SeedPlayerItem (id, count);
		}
	}

	public void seedPlayerItem(ApiItemVO item)
	{
		if (item == null) {
			return;
		}

		SeedPlayerItem(Convert.ToInt32( item.id), item.count);
	}

	/// <summary>
	/// Three cases: a known ID with count 0 is removed, together with its new-item pref; a known ID
	/// with a changed count is updated and may be flagged new; an unknown ID with a positive count
	/// is added only if the GDS table defines it, otherwise an error is logged. An unknown ID with
	/// count 0 or less is ignored.
	/// </summary>
	public void SeedPlayerItem(int id, int count)
	{
		if (_playItems.ContainsKey (id)) {
			if (count == 0) {
				removePlayerItem (id);
			} else if (_playItems [id].count != count) {
				_playItems [id].count = count;
				addNewPlayerItem (_playItems [id]);
			}
		} else if (count > 0) {
			ItemVO gdsVO = getGdsItemVO (id);
			if (gdsVO == null) {
				Debug.LogError ("Player item: " + id + " is not exists in gds!");
				return;
			}
			ItemVO item = new ItemVO (id, count);
			addNewPlayerItem (item);
			_playItems.Add (id, item);
		}
	}

	/// <summary>
	/// Applies the counts first and then sends one player_item_change notification per entry. A
	/// removed item (value 0) no longer exists after seeding, so a temporary ItemVO with count 0 is
	/// built for listeners; an entry with a nonzero value that is still absent was rejected by
	/// SeedPlayerItem and gets no notification.
	/// </summary>
	public void ChangePlayerItems(Dictionary<string, int> items){

		SeedPlayerItems (items);
		if (items != null) {
			foreach (var item in items) {
				var id = Convert.ToInt32 (item.Key);
				ItemVO playeritem = getPlayerItemVO (id);
				if (playeritem == null) {
					if (item.Value == 0) {
						playeritem = new ItemVO (id, item.Value);
					} else	{
						continue;
					}
				}

				SendNotification (new ItemNotication ("player_item_change", playeritem));
			}
		}
	}




	/********************************
	 * item operation
	 * buy and use
	 **********************************/
	public void buyItem(int id, bool isUse, Action callback = null, Action error = null)
	{
		// Goes through the facade instance rather than this, so the registered proxy opens the
		// window.
		Instance.showBuyItemWindow (id, isUse, callback, error);
	}

	public void showBuyItemWindow(int id, bool isUse = false, Action callback = null, Action error = null)
	{
		// Fills the purchase dialog. The window calls BuyItemHandler with the chosen ID and count,
		// and that routes to a buy-and-use or a plain buy request, both with the warning dialogs
		// enabled.
		var data = new BuyItemVO ();
		data.itemId = id;
		data.use    = isUse ? 1 : 0;
		data.price  = StoreProxy.Instance.getStorePrice(id); 
		// Integer division gives the most units affordable, e.g. 1000 gold at price 300 gives 3; a
		// store price of 0 throws DivideByZeroException here.
		data.total  = PlayerProxy.Instance.Gold / data.price;

		data.totalCoin = PlayerProxy.Instance.Gold;
		data.icoSign   = "ico_gold";
		data.BuyItemHandler = (itemId, count) => {
			if (isUse){
				getAndUseItem (itemId, count, null, true, callback, error);
			} else {
				buyItem (itemId, count, null, true, callback, error);
			}
		};

		QuickWindow.instance.Show ("buyitem_window_content", data);
	}
	
	public void buyItem(int currentItemID, int currCount, object obj, bool showWarning = true, Action callback = null, Action error = null)
	{
		netItem (currentItemID, currCount, obj, true, false, showWarning, callback, error);
	}
	
	public void useItem(int currentItemID, int currCount, object obj, bool showWarning = true, Action callback = null, Action error = null)
	{
		netItem (currentItemID, currCount, obj, false, true, showWarning, callback, error);
	}

	public void getAndUseItem(int currentItemID, int currCount, object obj, bool showWarning = true, Action callback = null, Action error = null)
	{
		netItem (currentItemID, currCount, obj, true, true, showWarning, callback, error);
	}

	//获取后立即使用该物品
	private void netItem(int currentItemID, int currCount, object obj, bool buy, bool use, bool showWarning = true, Action callback = null, Action error = null){
		// Locker is static, so every proxy instance shares one lock while the pending request
		// fields are written and the checks run.
		lock (Locker) {
			this.currentItemID = currentItemID;
			this.currCount = currCount;
			isBuy = buy;
			isUse = use;
			currObj = obj;
			
			// Only a use is checked; a plain buy goes straight to setItem.
			if (use) {
				int checkResult = checkUse (currentItemID, currCount);
				// A positive result never reaches setItem directly: it either opens a dialog whose
				// confirm replays the stored request through confirmCallback, or calls error. The
				// dialogs receive callback as their cancel action, so cancelling also completes
				// the caller's flow.
				if (checkResult > 0) {
					if (checkResult == USE_STATE_BUFF_CONFIRM) {
						showUseItemWarning (I18n.T ("alert.notice.buff.effect.simu"), I18n.T ("common.notice"), () => {
							confirmCallback (callback);
						}, callback, null, null, ALERT_LEVEL.NOTICE);
					} else if (checkResult == USE_STATE_TELEPORT_CITY_CONFIRM) {
						// Outside the home kingdom the teleport warning always shows, whatever
						// showWarning says; inside it, showWarning false skips the dialog and
						// teleports at once.
						if (GKGameVO.CurrentKid != GKGameVO.kid) {
							showUseItemWarning (I18n.T ("alert.notice.use.teleport.without"), I18n.T ("common.warning"), () => {
								confirmTeleportCallback (callback, error);
							}, callback, I18n.T ("common.yes"), I18n.T ("common.no"), ALERT_LEVEL.WARNING);
						} else if(showWarning){
							showUseItemWarning (I18n.T ("alert.notice.use.teleport.within"), I18n.T ("common.warning"), () => {
								confirmTeleportCallback (callback , error);
							}, callback, I18n.T ("common.yes"), I18n.T ("common.no"), ALERT_LEVEL.WARNING);
						} else {
							confirmTeleportCallback (callback , error);
						}
					} else if (checkResult == USE_STATE_OVER_WARNING) {
						showUseItemWarning (I18n.T ("alert.notice.add_stamina_over"), I18n.T ("common.notice"), () => {
							confirmCallback (callback);
						}, callback, I18n.T ("common.continue"), I18n.T ("common.cancel"), ALERT_LEVEL.NOTICE );
					} else  if (checkResult == USE_STATE_OVER_VIEWPOINT_WARNING) {
						showUseItemWarning (I18n.T ("alert.notice.add_viewpoint_over"), I18n.T ("common.notice"), () => {
							confirmCallback (callback);
						}, callback, I18n.T ("common.continue"), I18n.T ("common.cancel"), ALERT_LEVEL.NOTICE );
					} else if (error != null) {
						error ();
					}
					return;
				} 
			}
			
			setItem (currentItemID, currCount, obj, buy, use, callback, error);
		}
	}
	
	
	/// <summary>
	/// Sends the server request for one item, picking the NetProxy call by ID. resourceCount is the
	/// gold cost, price × count, and stays 0 when not buying; many use branches pass it to the
	/// server in place of a separate buy call.
	/// </summary>
	private void setItem(int currentItemID, int currCount, object obj, bool buy, bool use, Action callback, Action error = null){
		int resourceCount = 0;
		if (buy) {
			resourceCount = StoreProxy.Instance.getStorePrice (currentItemID) * currCount;
		}
		
		// A failed gold check runs the success callback, not error, and sends gold_not_enough so
		// another listener can react.
		if (buy && !PlayerProxy.Instance.HasEnoughGold(resourceCount, true))
		{
			if (callback != null) {
				callback ();
			}
			SendNotification (new DefaultNotication ("gold_not_enough"));
			return;
		}
		switch(currentItemID)
		{
		// Protection items cannot be used while the city's map cell is marked as ice; the alert
		// replaces the request and callback still runs. Only this branch and the default branch
		// handle buy plus use as one OnBuyAndUseItem call.
		case ID_PROTECT_8H:
		case ID_PROTECT_24H:
		case ID_PROTECT_3D:
			if (use) {
				// Builds a cell from the city's kingdom-local coordinates only to get world
				// coordinates for the map lookup; a null cell skips the ice check.
				MapCellVO curcell = new MapCellVO(CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord, GKGameVO.kid);
				MapCellVO cell = MapProxy.Instance.MapVO.GetCell(curcell.worldx, curcell.worldy);
				if (cell != null && cell.IsIce) {
					GKAlert.Show(I18n.T("alert.warning.use.item.ice"), I18n.T("common.warning"), ALERT_LEVEL.WARNING, 2, string.Empty);
					if (callback != null) {
						callback();
					}
					return;
				}
				if (buy) {
					NetProxy.Instance.OnBuyAndUseItem(currentItemID, currCount, () => {
						setItemCallback(callback);
					}, error);
				} else {
					NetProxy.Instance.OnUseItem(currentItemID, currCount, ()=>{
						setItemCallback(callback);
					}, error);
				}

			} else if (buy) {
				NetProxy.Instance.OnBuyItem(currentItemID, currCount, ()=>{
					setItemCallback(callback);
				}, error);
			}
			break;
		
		// The first OnResetSkill argument differs between the two reset items: 1 here and 2 for
		// the monster reset.
		case ID_SKILL_RESET:
			if (use) {
				NetProxy.Instance.OnResetSkill(1, resourceCount, ()=>{
					setItemCallback(callback);
				});
			} else {
				NetProxy.Instance.OnBuyItem(currentItemID, currCount, ()=>{
					setItemCallback(callback);
				}, error);
			}
			break;
		
		case ID_MONSTER_SKILL_RESET:
			if (use) {
				NetProxy.Instance.OnResetSkill(2, resourceCount, ()=>{
					setItemCallback(callback);
				});
			} else {
				NetProxy.Instance.OnBuyItem(currentItemID, currCount, ()=>{
					setItemCallback(callback);
				}, error);
			}
			break;
		
		case ID_CHANGE_AVATAR:
			if (use) {
				// obj must be a boxed int for this item; any other type throws
				// InvalidCastException.
				NetProxy.Instance.OnChangePlayerAvatar((int)obj, resourceCount, ()=>{
					setItemCallback(callback);
				});
			} else {
				NetProxy.Instance.OnBuyItem(currentItemID, currCount, ()=>{
					setItemCallback(callback);
				}, error);
			}
			break;
		
		// The build speed-ups and march speed-ups share one path; obj must be the Worker whose job
		// is sped up. Only this path shows a toaster of its own on success, in addition to the one
		// from setItemCallback.
		case ID_SPEED_UP_1:
		case ID_SPEED_UP_2:
		case ID_SPEED_UP_3:
		case ID_SPEED_UP_4:
		case ID_SPEED_UP_5:
		case ID_SPEED_UP_6:
		case ID_SPEED_UP_7:
		case ID_SPEED_UP_8:
		case ID_SPEED_UP_9:
		case ID_SPEED_UP_10:
		case ID_SPEED_UP_11:
		case ID_MARCH_SPEED_UP_25:
		case ID_MARCH_SPEED_UP_50:
			if (use) {
				NetProxy.Instance.OnJobWorkerSpeedupByItems((Worker)obj, currentItemID, currCount, resourceCount, () => {
					setItemCallback(callback);
					ToasterProxy.Instance.ShowToaster(I18n.T("toaster.speedup_success"), "common_tanhao", 0);
				}, () => {
					if (error != null) {
						error();
					}
				});
			} else {
				NetProxy.Instance.OnBuyItem(currentItemID, currCount, ()=>{
					setItemCallback(callback);
				}, error);
			}
			break;
		
		case ID_MARCH_RECALL:
			if (use) {
				NetProxy.Instance.OnMarchCallBack((Worker)obj, currentItemID, currCount, resourceCount, ()=>{
					setItemCallback(callback);
				});
			} else {
				NetProxy.Instance.OnBuyItem(currentItemID, currCount, ()=>{
					setItemCallback(callback);
				}, error);
			}
			break;

		case ID_ADVANCED_TELEPORT_CITY:
		case ID_BEGINNER_TELEPORT_CITY:
			
			if (use) {
				// obj must be an int[] with at least three values: the first two go out as the
				// target coordinates and the third as the last argument of OnRelocateCity. The
				// count is sent as 1 whatever currCount holds.
				int[] objsd = (int[])obj;
				NetProxy.Instance.OnRelocateCity(CityProxy.Instance.City.id, objsd[0], objsd[1], currentItemID, 1, resourceCount, ()=>{
					setItemCallback(callback);
				}, objsd[2] );
			} else {
				NetProxy.Instance.OnBuyItem(currentItemID, currCount, () => {
					setItemCallback(callback);
				}, error);
			}
			break;
		
		case ID_RANDOM_TELEPORT_CITY:
			if (use) {
				NetProxy.Instance.OnRandomRelocateCity(CityProxy.Instance.City.id, currentItemID, 1, resourceCount, ()=>{
					setItemCallback(callback);
				});
			} else {
				NetProxy.Instance.OnBuyItem(currentItemID, currCount, ()=>{
					setItemCallback(callback);
				}, error);
			}
			break;

		case ID_FILL_UP_DURABILITY:
			if (use) {
				NetProxy.Instance.OnFillUpDurability(CityProxy.Instance.City.id, resourceCount, ()=>{
					setItemCallback(callback);
				});
			} else {
				NetProxy.Instance.OnBuyItem(currentItemID, currCount, ()=>{
					setItemCallback(callback);
				}, error);
			}
			break;

		case ID_FILL_UP_DEFENSE:    //等同于填满耐久
			if (use) {
				NetProxy.Instance.OnFillUpDefense(CityProxy.Instance.City.id, resourceCount, ()=>{
					setItemCallback(callback);
				}, error);
			} else {
				NetProxy.Instance.OnBuyItem(currentItemID, currCount, ()=>{
					setItemCallback(callback);
				}, error);
			}
			break;
		
		// obj must be a RallyAttackLockedItem. lockedType is 1 when checkbox1 is ticked and
		// unlocking is allowed, 0 when it is unticked, and stays -1 when the own slot cannot be
		// unlocked, in which case only the alert and callback run.
		case ID_RALLY_WARRANT:
			if (use) {
                RallyAttackLockedItem lockedItem = (RallyAttackLockedItem)obj;

                int lockedType = -1;
                if (lockedItem.checkbox1.value)
                {
                    if (lockedItem.rallyAttackVO.cantUnlockSelf())//自己是门锁队长，不能解锁自己了
                    {
                        GKAlert.Show(I18n.T("alert.notice.occupied.war.slot"), I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2, string.Empty);
                        if (callback != null)
                        {
                            callback();
                        }
                    }
                    else
                    {
                        lockedType = 1;
                    }
                }
                else
                {
                    lockedType = 0;
                }

                if(lockedType >= 0)
                {
                    // Finds the rally member whose player matches a_player_id to get its job and
                    // march IDs; without such a member no request is sent and callback runs so the
                    // caller's flow still completes.
                    long memberID = -1, marchID = -1;
                    if(lockedItem.rallyAttackVO != null)
                    {
                        foreach(var member in lockedItem.rallyAttackVO.rally_members)
                        {
                            if(member.player_id == lockedItem.rallyAttackVO.a_player_id)
                            {
                                memberID = member.job_id;
                                marchID = member.march_id;
                                break;
                            }
                        }
                    }

                    if (memberID != -1 && marchID != -1)
                    {
                        // lockedItem.callback goes to OnWarRallyUnlockSlot as the first action and
                        // the setItemCallback wrapper as the second.
                        NetProxy.Instance.OnWarRallyUnlockSlot(currentItemID, currCount, memberID, marchID, lockedType, resourceCount, lockedItem.callback,
                          () =>
                          {
                              setItemCallback(callback);
                          }
                        );
                    }
                    else
                    {
                        if (callback != null)
                        {
                            callback();
                        }
                    }
                }
			} else {
				NetProxy.Instance.OnBuyItem(currentItemID, currCount, ()=>{
					setItemCallback(callback);
				}, error);
			}
			break;

		case ID_VIP_POINT_5:   
		case ID_VIP_POINT_10:   
		case ID_VIP_POINT_100:   
		case ID_VIP_POINT_300:   
		case ID_VIP_POINT_1000: 
			if (use) {
				NetProxy.Instance.OnVIPPointItem(currentItemID, resourceCount, currCount, ()=>{
					setItemCallback(callback);
				});
			} else {
				NetProxy.Instance.OnBuyItem(currentItemID, currCount, ()=>{
					setItemCallback(callback);
				}, error);
			}
			break;	

		case ID_VIP_ACTIVE_30MIN:   
		case ID_VIP_ACTIVE_1H:   
		case ID_VIP_ACTIVE_1D:   
		case ID_VIP_ACTIVE_7D:   
		case ID_VIP_ACTIVE_30D: 
			if (use) {
				NetProxy.Instance.OnVIPStartItem(currentItemID, resourceCount, () => {
					setItemCallback(callback);
				});
			} else {
				NetProxy.Instance.OnBuyItem(currentItemID, currCount, ()=>{
					setItemCallback(callback);
				}, error);
			}
			break;	

		case ID_LOGIN_CHEST_1D:
		case ID_LOGIN_CHEST_3D:
		case ID_LOGIN_CHEST_6D:
		case ID_LOGIN_CHEST_7D:
		case ID_LOGIN_CHEST_15D:
		case ID_LOGIN_CHEST_30D:
		case ID_LOGIN_CHEST_90D:
		case ID_LOGIN_CHEST_180D:
		case ID_LOGIN_CHEST_365D:
			if (use) {
				// A null obj defaults to chest type 3 before the ActivityLoginProxy call;
				// otherwise obj must be a boxed int.
				if (obj == null) {
					obj = 3;
				}
				ActivityLoginProxy.Instance.UnLockChest((int)obj, currentItemID, ()=>{
					setItemCallback(callback);
				}, error);
			} else {
				NetProxy.Instance.OnBuyItem(currentItemID, currCount, ()=>{
					setItemCallback(callback);
				}, error);
			}
			break;
		// The refresh-begin notification goes out before any purchase, for buy and use alike. Only
		// a buy reaches the server; a use without buy just runs callback.
		case ID_ALLIANCE_TASK_REFRESH:
			SendNotification(new DefaultNotication ("alliance_task_refresh_begin"));

			if (buy) {
				NetProxy.Instance.OnBuyItem(currentItemID, currCount, ()=>{
					setItemCallback(callback);
				}, error);
			} else {
				if (callback != null) {
					callback ();
				}
			}
			break;
		case ID_UNLOCK_STORAGEBOX_SLOT:
			if (use) {
				// Unlocks one slot per request; the count argument is fixed at 1.
				NetProxy.Instance.OnUnLockEquipmentSlot(currentItemID, 1, resourceCount, () => {
					setItemCallback(callback);
				});
			} else {
				NetProxy.Instance.OnBuyItem(currentItemID, currCount, ()=>{
					setItemCallback(callback);
				}, error);
			}
			break;
		// Every item without a case of its own: the buy and use flags choose buy-and-use, use or
		// buy; with both flags false nothing is sent and callback never runs.
		default:
			if (buy && use) {
				NetProxy.Instance.OnBuyAndUseItem (currentItemID, currCount, ()=>{
					setItemCallback(callback);
				}, error);
			} else if (use) {
				NetProxy.Instance.OnUseItem(currentItemID, currCount, ()=>{
					setItemCallback(callback);
				}, error);
			} else if (buy) {
				NetProxy.Instance.OnBuyItem(currentItemID, currCount, ()=>{
					setItemCallback(callback);
				}, error);
			}
			break;
		}
	}

	/// <summary>
	/// Runs when the server confirms and reads the stored request fields, so the toaster shows the
	/// latest request's item and count. getGdsItemVO must find the ID here, since vo is
	/// dereferenced without a null check.
	/// </summary>
	private void setItemCallback(Action callback){
		lock (Locker) {
			ItemVO vo = getGdsItemVO (currentItemID);
			string itemName = vo.name;
			string iconPath = vo.getIcoPath();
			if (isBuy) {
				if (isUse) {
					//Send Toaster
					string sendText = string.Format(I18n.T("toaster.item.apply.successfully"), itemName, currCount);
					ToasterProxy.Instance.ShowToaster(sendText, iconPath, 0f);
				} else {
					Dictionary<string, object> tranDic = new Dictionary<string, object>();
					tranDic["itemname"] = itemName;
					tranDic["count"] = currCount;
					string sendText = I18n.T ("toaster.item.purchase.successfully", tranDic);
					ToasterProxy.Instance.ShowToaster(sendText, iconPath, 0f);
				}
			} else if (isUse) {
				//Send Toaster
				string sendText = string.Format(I18n.T("toaster.item.apply.successfully"), itemName, currCount);
				ToasterProxy.Instance.ShowToaster(sendText, iconPath, 0f);
			}
			
			if (callback != null) {
				callback ();
			}
		}
	}
	
	/// <summary>
	/// Replays the stored request past the checks. The Locker lock is re-entrant, so calling it
	/// while netItem still holds the lock on the same thread does not block.
	/// </summary>
	private void confirmCallback(Action callback){
		lock (Locker) {
			setItem (currentItemID, currCount, currObj, isBuy, isUse, callback);
		}
	}
	
	/// <summary>
	/// The error action is accepted but not passed on; the replay runs with setItem's default error
	/// value.
	/// </summary>
	private void confirmTeleportCallback(Action callback , Action error){
			confirmCallback(callback );
		
	}

	#region check item used
	/// <summary>
	/// Check Item可否使用, 返回值含义参考开头定义的常量
	/// </summary>
	/// <returns>The use.</returns>
	/// <param name="currentItemID">Current item I.</param>
	public int checkUse(int currentItemID, int count) {
		// 基地瞬移类强制弹提示
		if (currentItemID == ID_BEGINNER_TELEPORT_CITY || currentItemID == ID_ADVANCED_TELEPORT_CITY || currentItemID == ID_RANDOM_TELEPORT_CITY) {
			return USE_STATE_TELEPORT_CITY_CONFIRM;
		}
		// 使用活力值 活力值不能溢出
		if (currentItemID >= ID_ADD_STAMINA_10 && currentItemID <= ID_ADD_STAMINA_500) {
			if (PlayerProxy.Instance.CurrentStamina >= PlayerProxy.Instance.TotalStamina) {
				GKAlert.Show(I18n.T("alert.notice.add_stamina_full"), I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2, string.Empty);
				return USE_STATE_FULL_WARNING;
			} else if (PlayerProxy.Instance.CurrentStamina + (getAddStaminaValue(currentItemID) * count) > PlayerProxy.Instance.TotalStamina) {
				return USE_STATE_OVER_WARNING;
			}
		} else if (currentItemID >= ID_VIEW_POINT_10 && currentItemID <= ID_VIEW_POINT_1000) {
			if (PlayerProxy.Instance.playerVO.currentViewPoint >= MapFogProxy.Instance.MaxPoint) {
				GKAlert.Show(I18n.T("alert.notice.add_viewpoint_full"), I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2, string.Empty);
				return USE_STATE_FULL_WARNING;
			} else if (PlayerProxy.Instance.playerVO.currentViewPoint + (getAddViewPointValue(currentItemID) * count) > MapFogProxy.Instance.MaxPoint) {
				return USE_STATE_OVER_VIEWPOINT_WARNING;
			}
		} else if (currentItemID == ID_UP_FOOD_100P_24H || currentItemID == ID_UP_FOOD_100P_7D) {
			if (!CityProxy.Instance.City.FindBuildingByType((int)BUILDING_TYPE.FARM)) {
				GKAlert.Show(I18n.T("alert.notice.up.food.no.building"), I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2, string.Empty);
				return USE_STATE_NO_FARM_WARNING;
			} 
		} else if (currentItemID == ID_UP_WOOD_100P_24H || currentItemID == ID_UP_WOOD_100P_7D) {
			if (!CityProxy.Instance.City.FindBuildingByType((int)BUILDING_TYPE.LOGGINGCAMP)) {
				GKAlert.Show(I18n.T("alert.notice.up.wood.no.building"), I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2, string.Empty);
				return  USE_STATE_NO_LOGGINGCAMP_WARNING;
			} 
		} else if (currentItemID == ID_UP_STONE_100P_24H || currentItemID == ID_UP_STONE_100P_7D) {
			if (!CityProxy.Instance.City.FindBuildingByType((int)BUILDING_TYPE.QUARRY)) {
				GKAlert.Show(I18n.T("alert.notice.up.stone.no.building"), I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2, string.Empty);
				return USE_STATE_NO_QUARRY_WARNING;
			} 
		} else if (currentItemID == ID_UP_ORE_100P_24H || currentItemID == ID_UP_ORE_100P_7D) {
			if (!CityProxy.Instance.City.FindBuildingByType((int)BUILDING_TYPE.MINE)) {
				GKAlert.Show(I18n.T("alert.notice.up.ore.no.building"), I18n.T("common.notice"), ALERT_LEVEL.NOTICE, 2, string.Empty);
				return USE_STATE_NO_MINE_WARNING;
			} 
		}
		
		// Items and buffs share IDs: a buff row with the item's ID marks the item as a buff, and
		// its SUBTYPE is matched against the player's buffs.
		BuffGDS buffGDS = GDSManager.Instance.buffGDS.Find(b => b.ID == currentItemID);
		if (buffGDS != null) {
			BuffVO buffVO = BuffProxy.Instance.getAllPlayerBuffs().Find(b => b.subType == buffGDS.SUBTYPE);
			if (buffVO != null && buffVO.status == (int)BUFF_STATUS.ACTIVE) {
				return USE_STATE_BUFF_CONFIRM;
			}
		}
		return USE_STATE_OK;
	}
	
	
	/// <summary>
	/// Locked items never show a Use button. Unlocked items follow the GDS useable flag, except the
	/// listed IDs, which are always hidden here because their use needs a target such as a worker,
	/// a position or an avatar.
	/// </summary>
	public bool isShowUseInPlayerItem(ItemVO itemVO)
	{
		if (!isItemUnlock (itemVO.id)) {
			return false;
		}
		bool result = (itemVO.useable == 1);
		
		switch (itemVO.id) {
		case ID_SPEED_UP_1:
		case ID_SPEED_UP_2:
		case ID_SPEED_UP_3:
		case ID_SPEED_UP_4:
		case ID_SPEED_UP_5:
		case ID_SPEED_UP_6:
		case ID_SPEED_UP_7:
		case ID_SPEED_UP_8:
		case ID_SPEED_UP_9:
		case ID_SPEED_UP_10:
		case ID_SPEED_UP_11:
		case ID_BEGINNER_TELEPORT_CITY:
		case ID_ADVANCED_TELEPORT_CITY:
		case ID_MARCH_SPEED_UP_25:
		case ID_MARCH_SPEED_UP_50:
		case ID_MARCH_RECALL:
		case ID_CHANGE_AVATAR:
		case ID_ALLIANCE_TASK_REFRESH:
			result = false;
			break;
		default:
			break;
		}
		
		return result;
	
	}
	#endregion
	/********************************
	 *  player items
	 **********************************/
	public Dictionary<int, ItemVO> getAllPlayerItems()
	{
		// Returns the live dictionary, so the caller sees later updates and must not change it.
		return _playItems;
	}
	
	public Dictionary<int, ItemVO> getBackPackShowItems()
	{
		// Builds a new dictionary with only entries whose display_attr is 0, the same filter
		// isShowItemPoint uses.
		return _playItems.Where (f => f.Value.display_attr == 0).ToDictionary (kv => kv.Key, kv => kv.Value);
	}
	
	public ItemVO getPlayerItemVO(int itemId)
	{
		if (_playItems.ContainsKey (itemId)) {
			return _playItems [itemId];
		}
		return null;
	}
	
	public int getPlayerItemCount(int itemId)
	{
		if (_playItems.ContainsKey (itemId)) {
			return _playItems [itemId].count;
		}
		return 0;
	}
	
	/// <summary>
	/// Gets the item listby tipe.
	/// gds 已经过滤掉不可使用的道具  
	/// </summary>
	/// <returns>The item listby tipe.</returns>
	/// <param name="tipe">Tipe.</param>
	public List<ItemVO> GetItemListByType(ItemTypeConstants type)
	{
		// Returns the shared list built at seeding, holding only useable items, or null when the
		// type has none.
		if (_typeItems.ContainsKey (type)) {
			return _typeItems [type];
		} else {
			return null;
		}
	}
	
	public List<ItemVO> GetItemListByTypeValue(int value)
	{
		return GetItemListByType((ItemTypeConstants) value);
	}
	
	public bool HaveSpeedUpBuilding(BuildingVO buildVO){
		return false;
	}
	
	public bool isPlayerItem(ItemVO item)
	{
		return isPlayerItem(item.id);
	}
	
	public bool isPlayerItem(int id)
	{
		return _playItems.ContainsKey (id);
	}
	
	
	/// <summary>
	/// ID / 100 gives the item kind, e.g. 20101 gives 201; it maps to a tab when it lies within 100
	/// of RESOURCE, WAR or BUFF, and any other kind falls to OTHER.
	/// </summary>
	public ItemConstants getPlayerItemTab(int id)
	{
		int itemKind = id / 100;
		if (itemKind >= (int)ItemConstants.RESOURCE && itemKind <= (int)ItemConstants.RESOURCE + 99) {//100-199 资源相关
			return ItemConstants.RESOURCE;
		} else if (itemKind >= (int)ItemConstants.WAR && itemKind <= (int)ItemConstants.WAR + 99) {//200-299 战争相关
			return ItemConstants.WAR;
		} else if (itemKind >= (int)ItemConstants.BUFF && itemKind <= (int)ItemConstants.BUFF + 99) {//300-399 领土增益
			return ItemConstants.BUFF;
		} else {//400-499 其他长效类
			return ItemConstants.OTHER;
		}
	}
	
	/// <summary>
	/// Also deletes the stored seen count, so the item counts as new again if it comes back.
	/// </summary>
	public void removePlayerItem(int id)
	{
		_playItems.Remove (id);
		PlayerPrefs.DeleteKey(itemPrefsKey(id));
	}
	
	/// <summary>
	/// The pref stores the last count the player has seen; the item is new when no pref exists or
	/// the count rose above it. Example: stored 3 and count 5 gives new, while a count of 2 does
	/// not.
	/// </summary>
	public bool isNewPlayerItem(int id, int count)
	{
		var key = itemPrefsKey (id);
		var exist =  PlayerPrefs.HasKey (key);
		return !exist || PlayerPrefs.GetInt (key) < count;
	}
	
	public void addNewPlayerItem(ItemVO item)
	{
		// Only a new item writes the pref, so after a drop from 5 to 2 the stored value stays 5
		// and a rise to 4 is not flagged.
		if (isNewPlayerItem (item.id, item.count)) {
			PlayerPrefs.SetInt (itemPrefsKey (item.id), item.count);
			item.isNew = true;
		}
	}
	
	public void removePlayerItemNewFlag(ItemVO item)
	{
		item.isNew = false;
		PlayerPrefs.SetInt (itemPrefsKey (item.id), item.count);
	}
	
	public void removeItemPlayerPrefs(int id)
	{
		PlayerPrefs.DeleteKey (itemPrefsKey (id));
	}
	
	/// <summary>
	/// Prefixes the player ID so several accounts on one device keep separate seen counts, e.g.
	/// player 7 and item 40101 give "7_40101".
	/// </summary>
	public string itemPrefsKey(int id)
	{
		int playerId = PlayerProxy.Instance.playerId;
		return string.Format ("{0}_{1}", playerId, id);
	}
	
	
	/********************************
	 * GDS item
	 * **********************************/
	public void SeedGdsItems()
	{
		// Adds every GDS item at count 0 and groups useable ones by type. A type list is closed
		// when the next item has a different type, so grouping relies on items of one type coming
		// in an unbroken run; Dictionary.Add throws if the same type turns up again later or if
		// this runs twice.
		var items = GDSManager.Instance.itemGDS;
		List<ItemVO> list = null;
		ItemTypeConstants currentType = (ItemTypeConstants)(0);
		foreach (var item in items.Values) {
			var itemvo = new ItemVO(item.ID, 0);
			_gdsItems.Add(itemvo.id, itemvo);
			var type = getItemType(itemvo.id);
			// Type 0 means the ID's kind is not a defined ItemTypeConstants value; such items go
			// into _gdsItems only.
			if (type != (ItemTypeConstants)(0)) {
				if (type != currentType) {
					if (list != null) {
						_typeItems.Add (currentType, list);
					}
					list = new List<ItemVO> ();
					currentType = type;
				}
				if(itemvo.useable == 1)
				list.Add(itemvo);
			}
		}
		// The last run is stored only when it holds at least one useable item, while earlier runs
		// are stored even when empty.
		if (list != null && list.Count > 0) {
			_typeItems.Add (currentType, list);
		}
	}
	
	public Dictionary<long, ItemVO> getAllGdsItems()
	{
		return _gdsItems;
	}
	
	public ItemVO getGdsItemVO(int itemId)
	{
		if (_gdsItems.ContainsKey (itemId)) {
			return _gdsItems [itemId];
		}
		return null;
	}
	
	public int getItemTypeValue(int itemId)
	{
		// Enum.ToString gives the member name when the value is defined and the plain number
		// otherwise, so differing strings mean ID / 100 is a defined type. Example: 40101 gives
		// 401, which is returned only if ItemTypeConstants defines 401, otherwise 0.
		int result = itemId / 100;
		if (((ItemTypeConstants)result).ToString() != result.ToString()) {
			return result;
		} else {
			return 0;
		}
	}
	
	public ItemTypeConstants getItemType(int itemId)
	{
		int result = itemId / 100;
		if (((ItemTypeConstants)result).ToString() != result.ToString()) {
			return (ItemTypeConstants)result;
		} else {
			return (ItemTypeConstants)0;
		}
	}
	
	public string getItemDesc(long itemId)
	{
		if (_gdsItems.ContainsKey (itemId)) {
			return _gdsItems [itemId].desc;
		}
		return "None";
	}
	
	public Texture2D loadIcoTexture(ItemVO item)
	{
		if (item == null) {
			return null;
		}
		
		// Falls back to the shared default icon when the item's own texture is missing from
		// Resources; a null item gives null.
		Texture2D tx = Resources.Load<Texture2D> (item.getIcoPath());

		if (tx == null) {
			tx = Resources.Load<Texture2D> (getDefaultIcoPath);
		}
		return tx;
	}

	public Texture2D loadIcoTexture(int itemID)
	{
		// Works from the GDS row alone, so no ItemVO is needed; an ID absent from GDS gives null
		// and not the default icon.
		ItemGDS itemGds = GDSManager.Instance.GetItemGDS(itemID);
		if (itemGds != null) {
			string iconPath =  string.Format("Textures/Item/{0}", itemGds.ICON_NAME);
			Texture2D tx = Resources.Load<Texture2D> (iconPath);
			
			if (tx == null) {
				tx = Resources.Load<Texture2D> (getDefaultIcoPath);
			}
			return tx;
		}
		
		return null;
	}

	public string getDefaultIcoPath
	{
		get {
			return "Textures/Item/default";
		}
	}
	
	public Texture2D loadIcoBGTexture(ItemVO item)
	{
		// Only materials have a background frame; other items get null.
		if (item == null || !item.IsMaterial) {
			return null;
		}
		
		Texture2D tx = Resources.Load<Texture2D> (item.getIcoBGPath());
		if (tx == null) {
			tx = Resources.Load<Texture2D> (getDefaultIcoBGPath);
		}
		return tx;
	}
	
	public Texture2D loadIcoBGTexture(int itemID)
	{
		ItemGDS itemGds = GDSManager.Instance.GetItemGDS(itemID);
		if (itemGds != null) {
			string iconBGPath = string.Format("Textures/Item/{0}", itemGds.ICON_BG);
			Texture2D tx = Resources.Load<Texture2D> (iconBGPath);
			if (tx == null) {
				tx = Resources.Load<Texture2D> (getDefaultIcoBGPath);
			}
			return tx;
		}
		return null;
	}

	public string getDefaultIcoBGPath
	{
		get {
			return "Textures/Item/material_icon_bg";
		}
	}


	public void clearGridItemCache(){
		gridItemCache.Clear ();
	}

	//把所有元素缓存到Grid对象的下面
	public void cacheGridItem(Type type, List<Transform> childList, Transform parent){
		// Parks the cells under parent, deactivated, until the type's pool holds CACHE_MAX
		// entries, and destroys the rest at once. The key must equal the GetType() of the prefab
		// later passed to the get*Object methods, or the pool is never drawn from.
		lock (gridItemCache) {
			
			Stack<Transform> stack = null;
			if (gridItemCache.ContainsKey (type)) {
				stack = gridItemCache [type];
			} else {
				stack = new Stack<Transform> (CACHE_MAX);
				gridItemCache.Add (type, stack);
			}
			
			foreach (var child in childList) {
				if (stack.Count < CACHE_MAX) {
					child.parent = parent;
					child.gameObject.SetActive (false);
					stack.Push (child);
				} else {
					UnityEngine.Object.DestroyImmediate (child.gameObject);
				}
			}
		}
	}

	public StoreItem setStoreItem(Transform parent, GridItem item, WelveLiaVO clientVO)
	{
		// Each set* method takes a pooled or new cell of the prefab's type and then fills it
		// through setData.
		var child = getStoreItemObject (parent, item);
		child.setData(parent, clientVO);
		return child;
	}

	public PlayerItem setPlayerItem(Transform parent, GridItem item, WelveLiaVO clientVO)
	{
		var child = getPlayerItemObject (parent, item);
		child.setData(parent, clientVO);
		return child;
	}

	public BuffItem setBuffItem(Transform parent, GridItem item, WelveLiaVO clientVO)
	{
		var child = getBuffItemObject (parent, item);
		child.setData(parent, clientVO);
		return child;
	}

	public HospitalItem setHospitalItem(Transform parent, GridItem item, WelveLiaVO clientVO, bool isDisable)
	{
		var child = getHospitalItemObject (parent, item);
		child.setData(parent, clientVO, isDisable);
		return child;
	}

	public StorageBoxItem setStorageBoxItem(Transform parent, GridItem item, WelveLiaVO clientVO)
	{
		var child = getStorageBoxItemObject (parent, item);
		child.setData(parent, clientVO);
		return child;
	}

	private StoreItem getStoreItemObject(Transform parent, GridItem item){
		lock (gridItemCache) {
			Stack<Transform> stack = null;
			if (gridItemCache.ContainsKey (item.GetType())) {
				stack = gridItemCache [item.GetType()];
			}
			Transform child = null;
			// Pops until a non-null transform comes out or the pool is empty, so a null entry is
			// skipped. A pooled cell is returned as it is: this method does not reparent or
			// activate it.
			for (int i = stack == null ? 0 : stack.Count; child == null && i > 0; i --) {
				child = stack.Pop ();
			}
			
			StoreItem ret = null;
			if (child == null) {
				// Only a freshly instantiated cell gets initUI; a reused cell keeps the setup from
				// its first use.
				ret = ((StoreItem)(UnityEngine.Object.Instantiate (item)));
				(ret as GridItem).initUI(parent);
			} else {
				ret = child.GetComponent (typeof(StoreItem)) as StoreItem;
			}
			return ret;
		}
	}

	private PlayerItem getPlayerItemObject(Transform parent, GridItem item){
		lock (gridItemCache) {
			Stack<Transform> stack = null;
			if (gridItemCache.ContainsKey (item.GetType())) {
				stack = gridItemCache [item.GetType()];
			}
			Transform child = null;
			for (int i = stack == null ? 0 : stack.Count; child == null && i > 0; i --) {
				child = stack.Pop ();
			}
			
			PlayerItem ret = null;
			if (child == null) {
				ret = (PlayerItem)(UnityEngine.Object.Instantiate (item));
				ret.initUI(parent);
			} else {
				ret = child.GetComponent (typeof(PlayerItem)) as PlayerItem;
			}
			return ret;
		}
	}

	private BuffItem getBuffItemObject(Transform parent, GridItem item){
		lock (gridItemCache) {
			Stack<Transform> stack = null;
			if (gridItemCache.ContainsKey (item.GetType())) {
				stack = gridItemCache [item.GetType()];
			}
			Transform child = null;
			for (int i = stack == null ? 0 : stack.Count; child == null && i > 0; i --) {
				child = stack.Pop ();
			}
			
			BuffItem ret = null;
			if (child == null) {
				ret = (BuffItem)(UnityEngine.Object.Instantiate (item));
				ret.initUI(parent);
			} else {
				ret = child.GetComponent (typeof(BuffItem)) as BuffItem;
			}
			return ret;
		}
	}


	private HospitalItem getHospitalItemObject(Transform parent, GridItem item){
		lock (gridItemCache) {
			Stack<Transform> stack = null;
			if (gridItemCache.ContainsKey (item.GetType())) {
				stack = gridItemCache [item.GetType()];
			}
			Transform child = null;
			for (int i = stack == null ? 0 : stack.Count; child == null && i > 0; i --) {
				child = stack.Pop ();
			}
			
			HospitalItem ret = null;
			if (child == null) {
				ret = (HospitalItem)(UnityEngine.Object.Instantiate (item));
				ret.initUI(parent);
			} else {
				ret = child.GetComponent (typeof(HospitalItem)) as HospitalItem;
			}
			return ret;
		}
	}

	private StorageBoxItem getStorageBoxItemObject(Transform parent, GridItem item){
		lock (gridItemCache) {
			Stack<Transform> stack = null;
			if (gridItemCache.ContainsKey (item.GetType())) {
				stack = gridItemCache [item.GetType()];
			}
			Transform child = null;
			for (int i = stack == null ? 0 : stack.Count; child == null && i > 0; i --) {
				child = stack.Pop ();
			}
			
			StorageBoxItem ret = null;
			if (child == null) {
				ret = (StorageBoxItem)(UnityEngine.Object.Instantiate (item));
				ret.initUI(parent);
			} else {
				ret = child.GetComponent (typeof(StorageBoxItem)) as StorageBoxItem;
			}
			return ret;
		}
	}

	public void setPrice(UILabel priceLabel, int price)
	{
		// The number gets thousands separators, and the colour turns red when the player's gold is
		// below the price.
		priceLabel.text = ExtraMethods.FormatWithComma(price);
		if (PlayerProxy.Instance.Gold < price) {
			priceLabel.color = Color.red;
		} else {
			priceLabel.color = PRICE_COLOR;
		}
	}

	public void setResourceTextColor(UILabel label, bool isEnough)
	{
		label.color = isEnough ? ColorConstants.COST_GREEN_COLOR_TINT : ColorConstants.COST_RED_COLOR_TINT;
		label.effectColor = isEnough ? ColorConstants.COST_GREEN_COLOR_OUTLINE : ColorConstants.COST_RED_COLOR_OUTLINE;
		label.effectStyle = UILabel.Effect.Outline;
	}
	
	public void setAddTextColor(UILabel label)
	{
		label.color = ColorConstants.COST_GREEN_COLOR_TINT;
		label.effectColor = ColorConstants.COST_GREEN_COLOR_OUTLINE;
		label.effectStyle = UILabel.Effect.Outline;
	}
	
	public void setSubTextColor(UILabel label)
	{
		label.color = ColorConstants.COST_RED_COLOR_TINT;
		label.effectColor = ColorConstants.COST_RED_COLOR_OUTLINE;
		label.effectStyle = UILabel.Effect.Outline;
	}

	public void showUseItemWarning(string content, string title = null, Action confirmCallback = null, Action cancelCallback = null, string confirm = null, string cancel = null, ALERT_LEVEL alertLevel = ALERT_LEVEL.NOTICE)
	{
		// The dialog is built with level 6; the confirm action first hides the alert frame and
		// then runs confirmCallback, while cancelCallback goes straight to the dialog. Null button
		// texts fall back to the localized confirm and cancel labels.
		GKAlert.Show(content,
		             title == null ? string.Empty : title, 
		             alertLevel,
		             6,
		            confirm == null ? I18n.T("common.confirm") : confirm,() => {
			                GKFrameManager.Instance.Hide("alert");
			                if (confirmCallback != null) {
				                confirmCallback();
			                }
		},cancelCallback , cancel == null ? I18n.T("common.cancel") : cancel);
	}
	/// <summary>
	/// 根据需要的剩余时间获取道具ID
	/// </summary>
	/// <returns>The near speedup item ID.</returns>
	/// <param name="Lefttime">Lefttime.</param>
	public int getNearSpeedupItemID(int Lefttime)
	{
		int ID;
		// Picks the item whose time band the remaining seconds fall into, e.g. 7200 s returns
		// ID_SPEED_UP_3.
		if (Lefttime > 30 * 24 * 60 * 60) {
			ID = ID_SPEED_UP_10;
		}
		else if (Lefttime > 7 * 24 * 60 * 60) {//大于7天
			ID = ID_SPEED_UP_9;	     
		}
		else if (Lefttime > 3 * 24 * 60 * 60) {
			ID = ID_SPEED_UP_8;		
		}
		else if (Lefttime > 24 * 60 * 60) {
			ID = ID_SPEED_UP_7;		
		}
		else if (Lefttime > 15 * 60 * 60) {//大于15小时
			ID = ID_SPEED_UP_6;		
		}
		else if (Lefttime > 8 * 60 * 60) {//大于8小时
			ID = ID_SPEED_UP_5;		
		}
		else if (Lefttime > 5 * 60 * 60) {//大于5小时
			ID = ID_SPEED_UP_11;		
		}
		else if (Lefttime > 3 * 60 * 60) {
			ID = ID_SPEED_UP_4;		
		}
		else if (Lefttime > 60 * 60) {
			ID = ID_SPEED_UP_3;		
		}
		else if (Lefttime > 15 * 60) {
			ID = ID_SPEED_UP_2;		
		}
		else{
			ID = ID_SPEED_UP_1;		
		}
		return ID;
	}

	public int getPlayerSpeedupItem(){
		// Returns the first owned speed-up, going from ID_SPEED_UP_1 up to ID_SPEED_UP_11, or 0
		// when none is owned. Ownership means the ID is in the dictionary.
		if (isPlayerItem(ID_SPEED_UP_1)) {
			return ID_SPEED_UP_1;
		}else if (isPlayerItem(ID_SPEED_UP_2)) {
			return ID_SPEED_UP_2;
		}
		else if (isPlayerItem(ID_SPEED_UP_3)) {
			return ID_SPEED_UP_3;
		}
		else if (isPlayerItem(ID_SPEED_UP_4)) {
			return ID_SPEED_UP_4;
		}
		else if (isPlayerItem(ID_SPEED_UP_5)) {
			return ID_SPEED_UP_5;
		}
		else if (isPlayerItem(ID_SPEED_UP_6)) {
			return ID_SPEED_UP_6;
		}
		else if (isPlayerItem(ID_SPEED_UP_7)) {
			return ID_SPEED_UP_7;
		}
		else if (isPlayerItem(ID_SPEED_UP_8)) {
			return ID_SPEED_UP_8;
		}
		else if (isPlayerItem(ID_SPEED_UP_9)) {
			return ID_SPEED_UP_9;
		}
		else if (isPlayerItem(ID_SPEED_UP_10)) {
			return ID_SPEED_UP_10;
		}
		else if (isPlayerItem(ID_SPEED_UP_11)) {
			return ID_SPEED_UP_11;
		}
		return 0;
	}
	/// <summary>
	/// 获取一("n"*加速道具id)的加速时间
	/// </summary>
	/// <returns>The speedup item convert time.</returns>
	/// <param name="currentItemID">Current item I.</param>
	public int getSpeedupItemConvertTime(int currentItemID, int count)
	{
		// Seconds granted by count items; IDs outside the speed-up set give 0. ID_SPEED_UP_11
		// gives 300 × count, e.g. 2 give 600. For ID_SPEED_UP_10 (2,592,000 s each) a count above
		// 828 goes beyond the int range.
		int result = 0;
		switch (currentItemID) {
		case ID_SPEED_UP_11:
			result = BUILDING_FREE_TIME * count;
			break;
		case ID_SPEED_UP_10:
			result = 30 * 24 * 60 * 60 * count;
			break;
		case ID_SPEED_UP_9:
			result = 7 * 24 * 60 * 60 * count;
			break;
		case ID_SPEED_UP_8:
			result = 3 * 24 * 60 * 60 * count;
			break;
		case ID_SPEED_UP_7:
			result = 1 * 24 * 60 * 60 * count;
			break;
		case ID_SPEED_UP_6:
			result = 15 * 60 * 60 * count;
			break;
		case ID_SPEED_UP_5:
			result = 8 * 60 * 60 * count;
			break;
		case ID_SPEED_UP_4:
			result = 3 * 60 * 60 * count;
			break;
		case ID_SPEED_UP_3:
			result = 60 * 60 * count;
			break;
		case ID_SPEED_UP_2:
			result = 15 * 60 * count;
			break;
		case ID_SPEED_UP_1:
			result = 1 * 60 * count;
			break;
		}
		return result;
	}

	private int getAddStaminaValue(int itemID){
		// Unknown IDs count as 1 point, so checkUse still makes a finite overflow test for them.
		int result = 1;
		switch (itemID) {
		case ID_ADD_STAMINA_10:
			result = 10;
			break;
		case ID_ADD_STAMINA_20:
			result = 20;
			break;
		case ID_ADD_STAMINA_50:
			result = 50;
			break;
		case ID_ADD_STAMINA_100:
			result = 100;
			break;
		case ID_ADD_STAMINA_500:
			result = 500;
			break;
		}
		return result;
	}

	private int getAddViewPointValue(int itemID){
		int result = 1;
		switch (itemID) {
		case ID_VIEW_POINT_10:
			result = 10;
			break;
		case ID_VIEW_POINT_100:
			result = 100;
			break;
		case ID_VIEW_POINT_1000:
			result = 1000;
			break;
		}
		return result;
	}

	public int getBuildingFreeTime()
	{
		// The base 300 s plus the VIP privilege value while VIP is active and a service row
		// matches the player's VIP level; e.g. a privilege of 600 gives 900.
		int Free_time = BUILDING_FREE_TIME;

		if (VIPProxy.Instance.isVipActive()) { // VIP体验生效
			VIPServiceGDS vipServiceGds = GDSManager.Instance.vipServiceGDS.Find(v => v.VIP_LV == PlayerProxy.Instance.VIP);
			if (vipServiceGds != null) {
				Free_time += vipServiceGds.VIP_PRIVILEGE_NUM_2;
			}
		}
		return Free_time;
	}
	
	public GetAndUseItemData getAddStaminaItemData()
	{
		int[] idsArray = new int[]{ ID_ADD_STAMINA_10, ID_ADD_STAMINA_20, ID_ADD_STAMINA_50, ID_ADD_STAMINA_100, ID_ADD_STAMINA_500 };
		
		// The true final argument and the null slots are shared by all the item-picker data
		// builders here; only the ID list, the worker or chest argument and the optional callbacks
		// differ.
		return new GetAndUseItemData(idsArray, null, string.Empty, null, null, null, true);
	}

	public GetAndUseItemData getAddExplorePointItemData(Action callBack, Func<bool> customHideWindowHandler)
	{
		int[] idsArray = new int[]{ ID_VIEW_POINT_10, ID_VIEW_POINT_100, ID_VIEW_POINT_1000 };

		return new GetAndUseItemData(idsArray, null, string.Empty, callBack, null, customHideWindowHandler, true);
	}
	
	public GetAndUseItemData getAddVIPPointItemData()
	{
		int[] idsArray = new int[]{ ID_VIP_POINT_5, ID_VIP_POINT_10, ID_VIP_POINT_100, ID_VIP_POINT_300, ID_VIP_POINT_1000 };
		
		return new GetAndUseItemData(idsArray, null, string.Empty, null, null, null, true);
	}

	public GetAndUseItemData getActiveVIPItemData()
	{
		int[] idsArray = new int[]{ ID_VIP_ACTIVE_30MIN, ID_VIP_ACTIVE_1H, ID_VIP_ACTIVE_1D, ID_VIP_ACTIVE_7D, ID_VIP_ACTIVE_30D };
		
		return new GetAndUseItemData(idsArray, null, string.Empty, null, null, null, true);
	}
	
	/**
	 * worker 是可选的，当是建造，采集，治疗时不用传，当为行军加速传此参数，传集合中的jobid   平叛，刺探也不用传
	 */
	public GetAndUseItemData getSpeedupItemData(Worker worker)
	{
		// Ordered for display: ID_SPEED_UP_11, the 5 to 8 hour band, comes right after the
		// one-minute item.
		int[] idsArray = new int[]{
			ID_SPEED_UP_1,  ID_SPEED_UP_11, ID_SPEED_UP_2,  ID_SPEED_UP_3,  ID_SPEED_UP_4, 
			ID_SPEED_UP_5,  ID_SPEED_UP_6,  ID_SPEED_UP_7,  ID_SPEED_UP_8,  ID_SPEED_UP_9, 
			ID_SPEED_UP_10
		};
		return new GetAndUseItemData(idsArray, worker, string.Empty, null, null, null, true);
	}

	/**
	 * 获得登陆宝箱时使用
	 */
	public GetAndUseItemData getLoginChestItemData(int chest_type)
	{
		int[] idsArray = new int[]{ ID_LOGIN_CHEST_1D, ID_LOGIN_CHEST_3D, ID_LOGIN_CHEST_6D, ID_LOGIN_CHEST_7D,
			                        ID_LOGIN_CHEST_15D, ID_LOGIN_CHEST_30D, ID_LOGIN_CHEST_90D, 
									ID_LOGIN_CHEST_180D, ID_LOGIN_CHEST_365D};
		return new GetAndUseItemData(idsArray, chest_type, string.Empty, null, null, null, true);
	}

	/**
	 * Item 是否已经解锁
	 */
	public bool isItemUnlock(int itemID)
	{
		// Unknown items count as locked and are logged. Known items unlock when the castle's level
		// reaches the item's unlockLevel.
		ItemVO item = Instance.getGdsItemVO(itemID);
		if (item == null) {
			Debug.Log("Item: " + itemID + " can't find!");
			return false;
		}
		return CityProxy.Instance.City.getCastleBuilding().level >= Instance.getGdsItemVO(itemID).unlockLevel;
	}

	public bool isShowGetOrUseItem(int itemID)
	{
		Dictionary<long,ItemVO> gdsItems = Instance.getAllGdsItems();
		List<StoreGDS> store_gds = GDSManager.Instance.storeGDS;
		// Shown when the item is sold in the store or owned, is defined in GDS and is unlocked;
		// the int ID widens to long for the GDS lookup.
		return (store_gds.Find(s => s.ID == itemID) != null || Instance.isPlayerItem(itemID))
			&& gdsItems.ContainsKey(itemID)
				&& isItemUnlock(itemID);
	}

	public bool HaveLoginChestItem(int []ids)
	{
		bool ret = false;
		// True when any of the IDs passes isShowGetOrUseItem; an empty array gives false.
		foreach (int i in ids) {
			if (Instance.isShowGetOrUseItem(i)) {
				ret = true;
				break;
			}
		}
		return ret;
	}

	/// <summary>
	/// 是否显示背包的小红点
	/// </summary>
	/// <returns><c>true</c>, if show item point was ised, <c>false</c> otherwise.</returns>
	public bool isShowItemPoint()
	{
		// The backpack red dot shows when any backpack-visible item still carries the new flag set
		// by addNewPlayerItem.
		foreach (var item in _playItems) {
			if (item.Value.display_attr == 0 
				&& item.Value.isNew) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Per-item gains between the payload and the stored counts. Example: stored 3 and payload 5
	/// gives an entry of 2, and a payload of 1 gives none; an ID not owned is added with its full
	/// payload count, even 0.
	/// </summary>
	public List<ItemVO> ItemsDValue(Dictionary<string, int> items) {
		List<ItemVO> result = new List<ItemVO> ();
		foreach (var item in items) {
			var id = Convert.ToInt32 (item.Key);
			var count = item.Value;
			if (_playItems.ContainsKey(id)) {
				var old_count = _playItems[id];
				var t = count - old_count.count;
				if (t > 0) {
					result.Add(new ItemVO(id, count - old_count.count));
				}
			} else {
				result.Add(new ItemVO(id, count));				
			}
		}
		return result;
	}

	/// <summary>
	/// Unlike ItemsDValue, copies every entry as-is without comparing against owned counts.
	/// </summary>
	public List<ItemVO> ItemsAdd(Dictionary<string, int> items) {
		List<ItemVO> result = new List<ItemVO>();
		foreach (var item in items) {
			var id = Convert.ToInt32 (item.Key);
			result.Add(new ItemVO(id, item.Value));
		}
		return result;
	}

	/// <summary>
	/// Static so that every proxy instance serialises request state through one lock; netItem,
	/// confirmCallback and setItemCallback all take it.
	/// </summary>
	private static object Locker = new object ();

	public string getItemName(int id){
		ItemGDS itemGDS = GDSManager.Instance.GetItemGDS (id);
		if (itemGDS != null) {
			return getItemName (itemGDS);
		}
		return "";
	}

	public string getItemName(ItemGDS itemGDS){
		// GDS NAME holds a localization key, which I18n.T resolves.
		return I18n.T (itemGDS.NAME);
	}
	
	#region 煉金
	
	// 取得玩家全部材料列表集合
	public List<ItemVO> GetMaterialsList()
	{
		// Collects every owned material, then sorts: within one type the higher ID comes first,
		// and across types the lower ID comes first.
		List<ItemVO> matsList = new List<ItemVO>();
		foreach(KeyValuePair<int, ItemVO> kv in _playItems)
		{
            if (kv.Value.IsMaterial)
            {
                matsList.Add(kv.Value);
            }
		}

        //材料按原料类型排序，之后按材料id排序
        matsList.Sort(
            (x, y)=> {
                if(x.type == y.type) {
                    // IDs are subtracted as ints; with the positive five-digit IDs used here the
                    // difference cannot overflow.
                    return -1 * (x.id - y.id);
                } else {
                    return x.id - y.id;
                }
            }
        );

        return matsList;
	}

    //按照原料类型查找该材料类型拥有的数量
    public Dictionary<int, ItemVO> GetMaterilasByType(int type) {
       // Returns a new dictionary of owned materials whose materialType equals type; an empty
       // result means none are owned.
       return _playItems.Where(f => f.Value.IsMaterial && f.Value.materialType == type).ToDictionary(kv => kv.Key, kv => kv.Value);
	}
	
	#endregion
}
