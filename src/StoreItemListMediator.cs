/*
 * Controls StoreItemListView. When created, it fills the view with the store entries for the
 * view's current tab. When a castle building update arrives while the view is active, it refills
 * the view the same way.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SELSAVIO;
using SELSAVIO.MVC;
using WelveLia;

public class StoreItemListMediator : GKContentMediator
{
	public new const string NAME = "StoreItemListMediator";
	public StoreItemListMediator(object viewComponent)
		: base(NAME, viewComponent) {
	}

    public StoreItemListView StoreItemList {
		get{ return ViewComponent as StoreItemListView;}
	}

    public override void OnRegister ()
    {
        base.OnRegister ();
    }

    public override void OnRemove ()
    {
        base.OnRemove ();
    }

    protected override void OnCreate(object data)
	{
		// The view's tab must already be set, because it is the key that selects the entry list
		// from storeMap.
		List<WelveLia.StoreVO> storeList = StoreProxy.Instance.storeMap[StoreItemList.tab];
        // The view is cleared before initData, so entries from an earlier fill are not kept.
        StoreItemList.clearData();
		StoreItemList.initData(storeList);
	}

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>()
        {
            {"UpdateBuildingNotication", UpdateBuilding}
        };
    }

    private void UpdateBuilding(INotification obj)
    {
        // The refresh is skipped when the view is missing, inactive, or the notification is null.
        if(StoreItemList != null && StoreItemList.gameObject.activeSelf && obj != null)
        {
            // The notification is cast directly, so any other notification type registered under
            // this name would throw.
            UpdateBuildingNotication ubn = (UpdateBuildingNotication)obj;
            // Only an update whose building is the castle triggers the refill.
            if(ubn.BuildingVO != null && ubn.BuildingVO.type_id == (int)BuildingConstants.CASTLE)
            {
                List<WelveLia.StoreVO> storeList = StoreProxy.Instance.storeMap[StoreItemList.tab];
        StoreItemList.clearData();
		StoreItemList.initData(storeList);                
            }
        }
    }
}
