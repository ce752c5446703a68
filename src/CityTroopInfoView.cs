/*
 * Shows the player's troops filtered by a status popup (in city, outside, wounded), above an
 * overview of troop totals, marches, upkeep and wounded counts. initData sets the headings and
 * fills the popup once, then setOverview writes the numbers. Choosing a status runs
 * onTroopStatusChanged, which rebuilds datas from the matching proxy and reloads the list.
 * ItemForRowAtIndexPath fills each row and decides whether its dismiss button shows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using WelveLia;

[ContentID("city_troop_info_view")]
[RegisterAttribute(typeof(CityTroopInfoViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class CityTroopInfoView : BaseListView
{
	public UILabel overviewLabel;
	public UILabel totalTroopsLabel;
	public UILabel maxMarchesLabel;
	public UILabel maxTroopsPermarchLabel;
	public UILabel totalUpkeepLabel;
	public UILabel woundedLabel;
	public UILabel woundedCapacityLabel;
	
	public UILabel total_troops;
	public UILabel max_marches;
	public UILabel maxtroops_permarch;
	public UILabel total_upkeep;
	public UILabel wounded;
	public UILabel wounded_capacity;
	
	public UIPopupList troopStatus;
	public UILabel troopStatusLabel;
	public UILabel troopStatusTitleLabel;

	public int tab { get; set; }

	public void Awake()
	{
		base.Awake ();
		datas = new List<WelveLiaVO>();
	}
	
	public void initData()
	{
		initUI ();

		// Headings and popup items are added only once. Running initPopuplist again would add the
		// three statuses a second time.
		if (!isInitUI) {
			isInitUI = true;

			overviewLabel.text = I18n.T ("common.overview");
			totalTroopsLabel.text = I18n.T ("common.totaltroops");
			maxMarchesLabel.text = I18n.T ("common.total.marching");
			maxTroopsPermarchLabel.text = I18n.T ("effect.march_capacity");
			totalUpkeepLabel.text = I18n.T ("common.total.upkeep");
			woundedLabel.text = I18n.T ("common.wounded");
			woundedCapacityLabel.text = I18n.T ("common.wounded.capacity");
			
			initPopuplist();
		}


		setOverview ();
	}

	public override ViewListItem ItemForRowAtIndexPath(GKListView listView , int index)
	{
		CityTroopInfoItem item = base.ItemForRowAtIndexPath(listView, index) as CityTroopInfoItem;
		// Dismiss is offered for troops in the city and for wounded ones, but not for troops
		// outside the city.
		bool isDismiss = (TROOP_STATUS)troopStatus.data == TROOP_STATUS.IN_CITY || (TROOP_STATUS)troopStatus.data == TROOP_STATUS.WOUNDED;
		item.initData(datas[index] as TroopVO,isDismiss);
		return item;
	}

	public void onTroopStatusChanged()
	{
		// setDatas casts troopStatus.data back to TROOP_STATUS, the value given to AddItem for the
		// chosen entry.
		troopStatusLabel.text = troopStatus.value;
		setDatas ();
	}

	public void clickTroopDismiss(TroopVO troopVO)
	{
		QuickWindow.instance.Show("dismisstroop_content",troopVO);
	}


	public void setDatas()
	{
		if (datas.Count > 0) {
			datas.Clear();
		}

		// list stays null for a status outside the three branches. In that case datas is left
		// cleared and the list is neither reloaded nor given the empty warning.
		List<TroopVO> list = null;
		// by city
		if ((TROOP_STATUS)troopStatus.data == TROOP_STATUS.IN_CITY) {
			list = CityProxy.Instance.City.FindPlayerTroops ();
		} else if ((TROOP_STATUS)troopStatus.data == TROOP_STATUS.OUT_CITY) {
			list = TroopProxy.Instance.GetOutSideTroops();
		} else if ((TROOP_STATUS)troopStatus.data == TROOP_STATUS.WOUNDED) {
			list = HospitalProxy.Instance.getHealingTroops();
		}
		
		if(list != null)
		{
			foreach (TroopVO vo in list)
			{
				datas.Add (vo);
			}
			listView.ReloadData();
			setEmptyWarning();
		}
	}

	public void setOverview()
	{
		int trainTroops = CityProxy.Instance.getTotalCityTroop();
		int marchTroops = CityProxy.Instance.getTotalMarchTroop();
		// Total troops counts those in the city plus those marching.
		total_troops.text = (trainTroops + marchTroops).FormatWithComma();

		List<Worker> totalMarchWorkers = CityProxy.Instance.GetWorkers(WorkerType.MARCH);
		//已经出征的单位
		List<Worker> busyMarchWorkers = totalMarchWorkers.FindAll (w => w.isBusy);
		//最大同时出征数
		float baseValue = CityProxy.Instance.getMarchSlotBase ();
		// The buff is derived from the base value. When it is above zero, it is shown as a
		// separate suffix.
		float buffValue = CityProxy.Instance.getMarchSlotBuff (baseValue);
		if (buffValue > 0) {
			// Example: 2 busy march workers, base 3 and buff 1 give 2/3 +1 inside the color tags.
			// With buff 0, only 2/3 is written.
			max_marches.text = string.Format ("[242217]{0}/{1}[2A5E2F] +{2}", busyMarchWorkers.Count.FormatWithComma (), baseValue, buffValue);
		} else {
			max_marches.text = string.Format ("[242217]{0}/{1}", busyMarchWorkers.Count.FormatWithComma (), baseValue);
		}

		//每次出征总部队数
		baseValue = CityProxy.Instance.getMaxTroopsPerMarchBase ();
		buffValue = CityProxy.Instance.getMaxTroopsPerMarchBuff (baseValue);
		if (buffValue > 0) {
			maxtroops_permarch.text = string.Format ("[242217]{0}[2A5E2F] +{1}", baseValue, buffValue);
		} else {
			// Without a buff, the base is rounded to an int before formatting. With a buff, the
			// raw float values are printed.
			maxtroops_permarch.text = string.Format ("[242217]{0}", Convert.ToInt32 (baseValue).FormatWithComma ());
		}

		// Upkeep is printed with two decimals per hour, so 12.5 becomes 12.50/h.
		total_upkeep.text = string.Format ("{0:f2}/h", CityProxy.Instance.getTotalUpKeep ());
		wounded.text = HospitalProxy.Instance.getWoundedTroops ().FormatWithComma ();
		wounded_capacity.text = CityProxy.Instance.City.woundedCapacity ().FormatWithComma();
	}
	
	private void initPopuplist()
	{
		// in the city 
		string it = I18n.T ("in.the.city");
		troopStatus.AddItem(it, TROOP_STATUS.IN_CITY);
		
		it = I18n.T ("common.outside");
		troopStatus.AddItem(it, TROOP_STATUS.OUT_CITY);

		//wounded
		it = I18n.T ("common.wounded");
		troopStatus.AddItem(it, TROOP_STATUS.WOUNDED);

		troopStatusLabel.text = troopStatus.value;
		
		troopStatusTitleLabel.text = I18n.T ("troop.status") + ": ";
		// Unity's Invoke finds setPopuplistCollider by name 0.3 seconds later, so renaming that
		// method stops the collider resize without any error.
		Invoke ("setPopuplistCollider", 0.3f);
	}

	protected void setPopuplistCollider()
	{
		//dynamic adjust collider
		BoxCollider _boxC = troopStatus.GetComponent<BoxCollider>();
		// The collider width becomes the sprite width plus 56, and its center shifts left by half
		// that width minus 56. A 200-wide sprite gives size.x 256 and center.x -128 + 56 = -72.
		Vector3 _vec = _boxC.size;
		_vec.x = troopStatus.GetComponent<UISprite>().width + 56;
		_boxC.size = _vec;
		
		Vector3 _vec2 = _boxC.center;
		_vec2.x = -(_vec.x * .5f) + 56;
		_boxC.center = _vec2;
	}

	/// <summary>
	/// These values are what the popup stores per entry. setDatas and ItemForRowAtIndexPath compare
	/// the selection against them.
	/// </summary>
	enum TROOP_STATUS
	{
		IN_CITY,OUT_CITY,WOUNDED
	}

}
