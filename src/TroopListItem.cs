/*
 * Grid cell for one troop in the training list, showing its icon, name, total count and level,
 * plus a worker circle while that troop trains. OnSetItemData fills the cell and checks building
 * requirements. It writes CanTrain and TrainTip back onto the TroopVO, so TroopList can pick a
 * default selection and show the tip. Info and train clicks are passed up the hierarchy with the
 * item's index, to OnTroopInfoClick and OnClickTroopItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.I18N;
using WelveLia;

public class TroopListItem : BaseListItem {
	public UITexture imgIco;
	public UILabel lblTroopNum;
	public UILabel lblTroopCount;
	public UILabel lblLevel;
	public UIButton btnBuild;
	public UISprite border;
	public WorkerCircle workerCircle;
	private TroopVO data;

	/// <summary>
	/// The circle stays hidden until PlayEffect is called for a busy worker.
	/// </summary>
	public void Awake() {
		workerCircle.gameObject.SetActive(false);
	}

	public override void OnSetItemData(int index, object obj) {
		base.OnSetItemData(index, obj);

		data = obj as TroopVO;
		imgIco.mainTexture = CityProxy.Instance.loadTroopIcoTexture(data);
		lblTroopNum.text = I18n.T("troops." + data.type_id + ".name");
		lblTroopCount.text = data.totalCount.ToString();
		lblLevel.text = Utils.getTroopLevel(data.Level);

		//检测是否可以训练
		CheckRequirements();
	}

	/// <summary>
	/// A building requirement is met when any building of that type has at least the required
	/// level. The first unmet requirement marks the troop untrainable, builds the tip from the
	/// building name and level, and stops the loop. A troop with no requirements stays trainable.
	/// The icon is shown grey when the troop cannot train.
	/// </summary>
	private void CheckRequirements() {
		data.CanTrain = true;
		data.TrainTip = string.Empty;
		foreach (var kvp in data.require.buildings) {
			int buildType = kvp.Key;
			int level = kvp.Value;
			bool flag = false;
			List<BuildingVO> builds = data.city.FindBuildingsByType(buildType);
			if (builds != null) {
				BuildingVO findone = builds.Find(b => b.level >= level);
				if (findone != null) {
					flag = true;
				}
			}
			if (!flag) {
				data.CanTrain = false;
				Dictionary<string, object> tip = new Dictionary<string, object>();
				tip["build"] = I18n.T("building." + ((BuildingConstants)buildType).ToString().ToLower() + ".name");
				tip["level"] = level;
				data.TrainTip = I18n.T("train.buildingreuire", tip);
				break;
			}
		}
		if (data.CanTrain) {
			ImageEffect.TurnNormal(imgIco);
		} else {
			ImageEffect.TurnGray(imgIco);
		}
	}

	public TroopVO TroopVO {
		get { return data; }
	}

	public override void OnStopedList() {
		base.OnStopedList();
	}

	public void PlayEffect(Worker worker) {
		workerCircle.gameObject.SetActive(true);
		workerCircle.SetWorker(worker);
	}

	public void StopEffect() {
		workerCircle.gameObject.SetActive(false);
	}

	public void OnInfo() {
		SendMessageUpwards("OnTroopInfoClick", itemIndex);
	}

	public void OnTrain() {
		SendMessageUpwards("OnClickTroopItem", itemIndex);
	}
}
