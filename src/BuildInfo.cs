/*
 * Shows a building's info panel: its picture, description, tips, effects, level bar and, while a
 * worker is on it, a speed-up/cancel bar. SetData fills everything from one building VO. The info
 * and destroy buttons only raise events, which the registered mediator handles.
 */
using System;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N;

[ContentID("buildinginfo")]
[Register(typeof(BuildInfoMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class BuildInfo : GKContent {
	public UITexture ico;
	public UILabel lblDesc;
	public UILabel lblTips;
	public UILabel lblTipsName;
	public BuildInfoEffect effect;
	public UIButton btnDestory;
	public UILabel lblDestory;
	public GameObject workerContent;
	public UISlider slider;
	public UILabel lblLevel;
	public WorkerSpeedAndCancelBar workerBarPrefab;
	WorkerSpeedAndCancelBar workerBar;
	void Awake()
	{
		// Fixed captions are set once, when the component wakes.
		lblTipsName.text = I18N.I18n.T ("common.tips") + ":";
		lblDestory.text = I18N.I18n.T ("common.destory");
	}

	public void SetData(WelveLia.BuildingVO buildVO)
	{
		// After the texture is loaded at native size, walls and castle get fixed dimensions, and
		// walls are also moved down.
		ico.mainTexture = Resources.Load<Texture2D>(buildVO.picPath);
		ico.MakePixelPerfect ();
		var type = (BuildingConstants)buildVO.type_id;
		if (type == BuildingConstants.WALLS) {
			ico.width = 364;
			ico.height = 354;
			var ptn = ico.transform.localPosition;
			ptn.y = -184;
			ico.transform.localPosition = ptn;
		}else if (type == BuildingConstants.CASTLE){
			ico.width = 460;
			ico.height = 460;
		}
		lblDesc.text = buildVO.Desc;
		lblTips.text = buildVO.Tips;
		// Empty tips hide both the tip text and its caption.
		if (string.IsNullOrEmpty (buildVO.Tips)) {
			lblTips.gameObject.SetActive (false);
			lblTipsName.gameObject.SetActive (false);
		}
		effect.SetData (buildVO);
		// Only farms, logging camps, quarries, mines and military tents can be destroyed.
		switch (type) {
		case BuildingConstants.FARM:
		case BuildingConstants.LOGGINGCAMP:
		case BuildingConstants.QUARRY:
		case BuildingConstants.MINE:
		case BuildingConstants.MILITARYTENT:
			btnDestory.gameObject.SetActive (true);
			break;
		default:
			btnDestory.gameObject.SetActive (false);
			break;
		}
		//判断是否有worker
		var worker = CityProxy.Instance.GetWorkerByBuilding(buildVO);
		// The worker bar is created lazily, once, under workerContent and reused on later calls.
		// An active worker replaces the description with the bar and hides destroy.
		if(worker != null) {
			//建造中
			if(workerBar == null){
				//将此条加载到workcontent
				workerBar = Instantiate(workerBarPrefab);
				workerBar.transform.parent = workerContent.transform;
				workerBar.transform.Reset();
				workerBar.gameObject.SetActive(true);
			}
			//闪电加速
			workerBar.UpdateWorker(worker, window, true);
			lblDesc.gameObject.SetActive(false);
			//隐藏升级和拆除
			btnDestory.gameObject.SetActive(false);
		}else{
			if(workerBar != null)
			{
				workerBar.gameObject.SetActive(false);
			}
			lblDesc.gameObject.SetActive(true);
		}
		// Level progress, e.g. level 5 of 20 gives 0.25 and "5/20"; at or above max the label
		// shows the max text.
		slider.value = buildVO.level * 1.0f / buildVO.maxLevel;
		lblLevel.text = buildVO.level >= buildVO.maxLevel ? I18N.I18n.T("common.max") : string.Format("{0}/{1}",buildVO.level, buildVO.maxLevel);
	}

	public event Action OnInfoHandler;
	public void OnInfo()
	{
		if (OnInfoHandler != null)
			OnInfoHandler ();
	}

	public event Action OnDestoryHandler;
	public void OnDestoryBuild()
	{
		if (OnDestoryHandler != null)
			OnDestoryHandler ();
	}
}
