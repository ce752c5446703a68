/*
 * Backs the building info panel. It titles the panel from the building VO and fills the view. It
 * opens the level-details content on an info click and sends a destroy request after a confirm
 * dialog. The stored VO from OnCreate is what both actions use.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;
using UnityEngine;
using I18N = SELSAVIO.I18N;

public class BuildInfoMediator : GKContentMediator {
	public const string NAME = "BuildInfoMediator";

	WelveLia.BuildingVO buildVO;

	public BuildInfoMediator(object viewComponent) : base(NAME, viewComponent) {
	}

	public override void OnRegister() {
		base.OnRegister();
		this.BuildInfo.OnInfoHandler += new Action (OnInfoHandler);
		this.BuildInfo.OnDestoryHandler += new Action (OnDestoryBuild);
	}

	void OnInfoHandler()
	{
		// Opens the details content in the same window, passing the same VO.
		this.BuildInfo.window.ShowContent ("buildinginfodetails", buildVO);
	}

	void OnDestoryBuild()
	{
		// Destruction is offered only when no worker is already in the building; otherwise the
		// click does nothing. After confirming, an idle worker is looked up; without one the
		// worker-full alert is shown.
		var busyWorker = CityProxy.Instance.HaveWorkerInBuilding (buildVO);
		if (busyWorker == null) {
			GKAlert.Show (I18N.I18n.T ("confirm.notice.building.destory"), string.Empty, WelveLia.ALERT_LEVEL.NOTICE, 6, I18N.I18n.T ("common.yes"), () => {
				var worker = CityProxy.Instance.FindIdleWorkers (buildVO, true);
				if (worker != null) {
					NetProxy.Instance.OnBuildingDestruct (worker.id, buildVO);
					GKFrameManager.Instance.Hide ("buildingInfo");
				} else {
					GKAlert.Show (I18N.I18n.T ("worker.full"));
				}
			}, () => { }, I18N.I18n.T ("common.no"));
		}
	}

	public override void OnRemove() {
		base.OnRemove();
	}
	protected override void OnCreate(object data) {
		buildVO = data as WelveLia.BuildingVO;

		var title = SELSAVIO.I18N.I18n.T ("building." + buildVO.type_name + ".name") + " " + I18N.I18n.T ("common.lv") + buildVO.level.ToString ();
		SetTitle (title);
		this.BuildInfo.SetData (buildVO);
	}

	public override IDictionary<string, Action<INotification>>  ListNotificationInterests()
	{
		var m = new Dictionary<string, Action<INotification>>{
		};

		return m;
	}

	public BuildInfo BuildInfo { get { return ViewComponent as BuildInfo; } }
}
