/*
 * Connects the troop-selection view to march creation. OnCreate reads the MarchVO, picks the title
 * and capacity cap from the march type, loads the player's troops, fills in recommended counts and
 * hands everything to the view. When the view raises its march event, protection is checked first;
 * then, if troops are present and a march slot is free, the march is created and the related
 * dialogs close. An "effect_update" notification refreshes the capacity while the view is active.
 */
using UnityEngine;
using System.Collections;
using SELSAVIO.MVC;
using SELSAVIO;
using System.Collections.Generic;
using System;
using WelveLia;

public class SelectTroopListMediator : GKContentMediator
{
	public new const string NAME = "SelectTroopListMediator";
	/// <summary>
	/// Set in OnCreate and read later by the march handler.
	/// </summary>
	private GKView.MarchVO march; 
	private List<WelveLia.TroopVO> troopList;
	private int maxCapacity;
	public SelectTroopListMediator (object viewComponent) : base (NAME, viewComponent){}

	public SelectTroopList TroopList {
		get{ return ViewComponent as SelectTroopList; }
	}

	public override void OnRegister (){
		base.OnRegister ();
		TroopList.onMarchHandler += OnMarchHandler;
	}

	private void OnMarchHandler (Dictionary<int, int> troops)
	{
		// do_break_peaceshield comes from CheckProtection's callback and is passed straight to
		// CreateMarch.
		Action<int> marchAction = delegate(int do_break_peaceshield) {
			// Checks run in order: a selection exists, then a free march slot.
			if(MarchProxy.Instance.HaveTroops(troops)) {
				if(MarchProxy.Instance.MarchWorkerFull() == false) {
					MarchProxy.Instance.CreateMarch(march.mapCell, march.marchType, troops, do_break_peaceshield, null, march.rallyTime, march.targetJobId);
					//关闭弹出窗
					GKFrameManager.Instance.Hide("selecttroops");
					GKFrameManager.Instance.Hide("alliance_dialog");
					GKFrameManager.Instance.Hide("joinallianceview_dialog");

					// The scene switches to the map only when the march asks for it and the player
					// is currently in the city.
					if (march.isJumpToMap && SceneProxy.Instance.inCity())
					{
						SceneProxy.Instance.ChangeScene(SceneState.MAP);
					}
				}else{
					GKAlert.Show("alert.notice.marchslot.full",string.Empty,ALERT_LEVEL.NOTICE,2);
				}
			} else {
				GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.march.notroops", null), string.Empty, ALERT_LEVEL.NOTICE, 2);
			}
		};

		// The march is attempted only when CheckProtection invokes this action.
		MarchProxy.Instance.CheckProtection(march.mapCell, marchAction);
	}

	public override void OnRemove (){
		base.OnRemove ();
	}

	protected override void OnCreate(object data)
	{
		march = data as GKView.MarchVO;
	
		// Starts from the city cap. Reinforce and rally marches lower it to reinforceMax when that
		// is smaller.
		maxCapacity = CityProxy.Instance.City.MaxMarchCapacity;
		// Resets the rally info first, so only the rally cases show rally time.
		TroopList.SetRallyInfo(false, 0);
		switch (march.marchType) 
		{
		case MarchSubType.REINFORCE:
			SetTitle(SELSAVIO.I18N.I18n.T("common.reinforce", null));
				maxCapacity = Mathf.Min(march.reinforceMax, maxCapacity);
			break;
		case MarchSubType.RALLY_STARTUP:
		case MarchSubType.RALLY_JOIN:
			SetTitle(SELSAVIO.I18N.I18n.T("common.rally", null));
				maxCapacity = Mathf.Min(march.reinforceMax, maxCapacity);
			TroopList.SetRallyInfo(true, march.rallyTime);
			break;
		default:
			SetTitle(SELSAVIO.I18N.I18n.T("dialogs.march.title", null));
			break;
		}
	
		troopList = CityProxy.Instance.City.FindPlayerTroops(); 
		int length = march.mapCell.Distance(CityProxy.Instance.City.xCoord, CityProxy.Instance.City.yCoord);
		// Must run before SetData, because the view seeds its counts from recommendMarchCount.
		UpdateRecommendedCount();
		TroopList.SetData(troopList, length, maxCapacity, march.mapCell, march.marchType);
		SoundManager.Instance.PlaySound("sfx_selecttroop");
	}

	/// <summary>
	/// Recommendations are filled in list order. For resource cells each troop gets just enough to
	/// carry what is left: with 1000 left and weight 1, 50 troops at Load 10 carry 500 and all 50
	/// are recommended; the next type at Load 10 gets ceil(500/10) = 50. Once the resource is used
	/// up, later types get 0.
	/// </summary>
	private void UpdateRecommendedCount()
	{ 
		int count = 0;
		if(march.mapCell.isResource){
			int weight = PlayerProxy.Instance.GetResWeightByType(march.mapCell.obj_type);
			int resTotal = march.mapCell.extraInfo.total;
			int resLeft = resTotal;
			foreach (WelveLia.TroopVO vo in troopList) {
				int load = Mathf.FloorToInt(vo.count * vo.Load / weight);
				if (resLeft - load < 0) {
					vo.recommendMarchCount = Mathf.CeilToInt(resLeft * weight / vo.Load);
					resLeft = 0;
				}else{
					vo.recommendMarchCount = vo.count;
					resLeft -= load;
				}

				// The running total stops at maxCapacity. With a cap of 80, types of 50 and 50 are
				// recommended 50 and 30, and any later type gets 0.
				if(count + vo.recommendMarchCount >= maxCapacity) {
					vo.recommendMarchCount = maxCapacity - count;
					count = maxCapacity;
				} else {
					count += vo.recommendMarchCount;
				}
			}	
		}else{
			// Targets that are not resources simply fill each type's full count, in order, until
			// the cap is reached.
			foreach (WelveLia.TroopVO vo in troopList) {
				if(count + vo.count >= maxCapacity) {
					vo.recommendMarchCount = maxCapacity - count;
					count = maxCapacity;
				} else {
					vo.recommendMarchCount = vo.count;
					count += vo.recommendMarchCount;
				}
			}
		}

	}

	public override IDictionary<string, Action< INotification >> ListNotificationInterests ()
	{
		return new Dictionary< string, Action< INotification > > 
		{ { "effect_update", UpdateMarchCapacity } };
	}

	private void UpdateMarchCapacity(INotification noti)
	{
		// Nothing is done when the view is missing or inactive.
		if (null == TroopList || false == TroopList.gameObject.activeSelf) 
		{
			return;
		}
		maxCapacity = CityProxy.Instance.City.MaxMarchCapacity;
		// Recommendations are recomputed, but the view's current selections are not reseeded; only
		// its capacity and the count and time labels refresh.
		UpdateRecommendedCount();
		TroopList.maxCapacity = maxCapacity;
		TroopList.setTroopCount();
	}
}
