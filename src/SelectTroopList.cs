/*
 * Shows the player's troops in a two-column list for choosing how many of each type to send on a
 * march. It keeps a selected count per troop type and recomputes the total, march time and carried
 * load (or stamina, for monster targets) after every change. SetData must be called first: it
 * stores the troops, distance, capacity and target cell, seeds each count from the troop's
 * recommended count, refreshes the labels and reloads the list. Each half of a row calls
 * UpdateSelectTotal, which clamps the requested count and returns the value the item should show.
 * Quick select switches between clearing all counts and restoring the recommended ones, and March
 * raises onMarchHandler with the counts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SELSAVIO;

[ContentID("selecttrooplist"), SELSAVIO.MVC.RegisterAttribute(typeof(SelectTroopListMediator)), RequireComponent(typeof(__RegisterMediator))] public class SelectTroopList : GKContent
{
	public GKListView list;
	public DoubleSelectTroopListItem itemPrefab;
	public UILabel lblTroop;
	public UILabel lblTroopNum;
	public UILabel lblPower;
	public UILabel lblPowerNum;
	public UILabel lblMarch;
	public UISprite timeContainer;
	public UILabel lblTime;
	public UISprite icoTime;
	public UILabel lblQuickSelect;
	public UILabel lblNoTroop;
	public UIButton btnAdd;
	public UIButton btnAddPower;
	public UIButton btnMarch;
	public UIButton btnQuickSelect;
	public UISprite ico_res;
	public event System.Action< Dictionary<int,int> > onMarchHandler;
	public UISprite icoRallyTime;
	public UILabel lblRallyTitle;
	public UILabel lblRallyTime;

	/// <summary>
	/// Selected count keyed by type_id. Keys come only from InitTroopNum, and later lookups index
	/// by type_id, so every listed troop's type must already be a key.
	/// </summary>
	private Dictionary<int, int> troopNum = new Dictionary<int, int>();
	private List<WelveLia.TroopVO> troops;
	/// <summary>
	/// Distance to the target cell, passed to MarchProxy.GetMarchTime.
	/// </summary>
	private int length;
	/// <summary>
	/// Upper bound on the selected total. SetData overwrites it, and so does the mediator when
	/// effects update.
	/// </summary>
	public int maxCapacity = 10000000;
	/// <summary>
	/// Quick select state: true means the next press clears every count, false means it restores
	/// the recommended counts.
	/// </summary>
	private bool isClear = true;
	/// <summary>
	/// Cached sum of troopNum. It is recomputed after each change, so the labels never sum the
	/// dictionary themselves.
	/// </summary>
	private int selectTotal;
	private WelveLia.MapCellVO mapCell;

	public void Awake(){
		lblTroop.text = SELSAVIO.I18N.I18n.T("common.troop", null) + ": ";
		lblQuickSelect.text = SELSAVIO.I18N.I18n.T("common.quickselect", null);
		lblMarch.text = SELSAVIO.I18N.I18n.T("common.march", null);
		lblNoTroop.text = string.Empty; 
		// The list callbacks read troops, so GetTotalNum reports 0 rows until SetData has run.
		list.itemForRowAtIndexPath = ItemForRowAtIndexPath;
		list.numOfRows = GetTotalNum;
	}

	public void SetRallyInfo(bool isRally, int minutes)
	{
		// The rally icon and text appear only for a rally whose minutes value has an entry in the
		// mapping; otherwise the icon is hidden and the labels are left alone.
		bool currentTime = WelveLia.AllianceVO.rallyTimeMaping.ContainsKey(minutes);
		icoRallyTime.gameObject.SetActive(isRally && currentTime);
		if (isRally && currentTime)
		{
			lblRallyTitle.text = SELSAVIO.I18N.I18n.T("common.rallytime.title", null) + ": ";
			lblRallyTime.text = WelveLia.AllianceVO.rallyTimeMaping[minutes];
			Utils.ConnectLabel(lblRallyTitle, lblRallyTime, 0, false, 0);
		}
	}

	public void SetData (List<WelveLia.TroopVO> troops, int length, int maxCapacity, WelveLia.MapCellVO mapCell, MarchSubType marchType)
	{
		this.mapCell = mapCell;
		this.troops = troops;
		this.length = length;
		this.maxCapacity = maxCapacity;
		// InitTroopNum must run first, because setTroopCount and setLoad both read troopNum and
		// selectTotal.
		InitTroopNum ();
		setTroopCount ();
		setLoad ();

		if(this.troops.Count > 0) {
			lblNoTroop.gameObject.SetActive(false);
			list.gameObject.SetActive(true);
			list.ReloadData(); 
		} else {
			lblNoTroop.gameObject.SetActive(true);
			list.gameObject.SetActive(false);
		}
		// Only REINFORCE replaces the button text; other march types keep the text set in Awake.
		if(marchType == MarchSubType.REINFORCE){
			lblMarch.text = SELSAVIO.I18N.I18n.T("common.reinforce", null);
		}
	}
	
	private void InitTroopNum() {
		troopNum.Clear ();
		foreach (WelveLia.TroopVO vo in troops) {
			// If two troops share a type_id, the later one overwrites the earlier entry.
			troopNum[vo.type_id] = vo.recommendMarchCount;
		}
		selectTotal = GetSelectTotal ();
	}

	private int GetSelectTotal() {
		int count = 0;
		foreach (KeyValuePair<int, int> ele in troopNum) {
			count += ele.Value;
		}
		return count;
	}
	
	public void setTroopCount () {
		// Shown as selected/capacity, for example "1500/10000".
		lblTroopNum.text = selectTotal + "/" + maxCapacity;
		lblTime.text = Formatter.FormatTime (GetMarchTime());
		Utils.ConnectLabelAndIco (timeContainer.width, icoTime, lblTime);
	}
	
	private int GetMarchTime () {
		if(null == troops) {
			return 0;
		}
		List<WelveLia.TroopVO> list = new List<WelveLia.TroopVO>();
		foreach(WelveLia.TroopVO vo in troops) {
			// Only types with a nonzero selection affect march time. With nothing selected, an
			// empty list is passed on.
			if(troopNum[vo.type_id] > 0) {
				list.Add(vo);
			}
		}
		return MarchProxy.Instance.GetMarchTime(list, length);
	}

	private void setLoad () {
		// Default label position. It shifts right when a resource icon is shown beside it.
		lblPowerNum.transform.localPosition = new Vector3(830f, -57f, 0f);
		// Monster targets show the player's stamina and the add-power button instead of load.
		if (mapCell.isMonster){
			lblPower.text = SELSAVIO.I18N.I18n.T("common.stamina",null) + ": ";
			lblPowerNum.text = PlayerProxy.Instance.GetStamina();
			btnAddPower.gameObject.SetActive(true);
			ico_res.gameObject.SetActive(false);
		}else{
			lblPower.text = SELSAVIO.I18N.I18n.T("common.load",null) + ": ";
			lblPowerNum.text = GetMarchLoad();
			btnAddPower.gameObject.SetActive(false);
			string iconName = mapCell.objTypeSpriteName;
			if (string.IsNullOrEmpty(iconName))
			{
				ico_res.gameObject.SetActive(false);
			}
			else{
				lblPowerNum.transform.localPosition = new Vector3(872f, -57f, 0f);
				ico_res.gameObject.SetActive(true);
				ico_res.spriteName = mapCell.objTypeSpriteName;
			}
			
		}
	}
	
	private string GetMarchLoad () {
		float load = 0f;
		// For resource cells, the raw load is divided by the resource's weight, which gives how
		// much of that resource fits. For example, Load 10 with 100 selected and weight 5 gives
		// 200. The sum is floored before display.
		if(mapCell.isResource){
			int weight = PlayerProxy.Instance.GetResWeightByType(mapCell.obj_type);
			foreach (WelveLia.TroopVO vo in troops) {
				load += vo.Load * troopNum[vo.type_id] / weight;
			}	
		}else{
			foreach (WelveLia.TroopVO vo in troops) {
				load += vo.Load * troopNum[vo.type_id];
			}
		}

		return Mathf.FloorToInt (load).ToString();
	}
	
	/// <summary>
	/// Row index i shows troops 2i and 2i+1. With 5 troops there are 3 rows, and row 2 shows troop
	/// 4 on the left with the right half hidden.
	/// </summary>
	private IListItem ItemForRowAtIndexPath (GKListView listView, int index) {
		DoubleSelectTroopListItem item = listView.DequeueReusableItem (DoubleSelectTroopListItem.TypeName) as DoubleSelectTroopListItem;
		if (item == null) {
			item = listView.CreateNewItem(itemPrefab) as DoubleSelectTroopListItem;
			// The callbacks are attached only when an item is first created; dequeued items keep
			// the ones they already have.
			item.leftItem.UpdateSelectTotal = UpdateSelectTotal;
			item.rightItem.UpdateSelectTotal = UpdateSelectTotal;
		}
		item.Visible = true;
		// Rows needed for two troops per row, rounded up; it matches GetTotalNum.
		int num = Mathf.CeilToInt((float) troops.Count / 2f);
		if(index < num) {
			int leftIndex = index * 2;
			item.leftItem.SetData (troops[leftIndex], troopNum[troops[leftIndex].type_id]);
			int rightIndex = index * 2 + 1;
			bool active = rightIndex < troops.Count;
			if(active) {
				item.rightItem.SetData (troops[rightIndex], troopNum[troops[rightIndex].type_id]);
			}
			item.rightItem.gameObject.SetActive(active);
		}
		return item;
	}

	private int GetTotalNum(GKListView listView) {
		return troops == null ? 0 : Mathf.CeilToInt ((float) troops.Count / 2f);
	}

	/// <summary>
	/// The request is clamped three times: to the capacity left after removing this type's old
	/// count, then to the number owned, then to zero. For example, with capacity 1000, total 800
	/// and this type at 300, the room is 700, so a request of 900 becomes 700, and if only 400 are
	/// owned it becomes 400.
	/// </summary>
	private int UpdateSelectTotal (int type_id, int currentCount, int totalCount) {
		int tmpTotal = selectTotal - troopNum [type_id];
		if (tmpTotal + currentCount > maxCapacity) {
			currentCount = maxCapacity - tmpTotal;
		}
		if(currentCount > totalCount) {
			currentCount = totalCount;
		}
		// If the other types already fill or exceed the capacity, for example after the capacity
		// has dropped, the capacity clamp can go negative; this floor brings it back to zero.
		if(currentCount < 0) {
			currentCount = 0;
		}
		troopNum [type_id] = currentCount;
		selectTotal = GetSelectTotal ();
		setTroopCount ();
		setLoad ();
		// The clamped value is returned so the calling item can show the count that was actually
		// kept.
		return currentCount;
	}
	
	public void onAdd () {
		// Opens the get-and-use window offering the single march-capacity item.
		GetAndUseItemData data = new GetAndUseItemData(new int[] {ItemProxy.ID_ADD_MARCH_MAX_25P_4H}, null);
		QuickWindow.instance.Show("getanduse_item_content", data);
	}
	
	public void onAddPower () {

	}

	public void OnQuickSelect () {
		// The first press clears every count; the next press reseeds them from the recommended
		// values.
		if(isClear) {
			foreach (WelveLia.TroopVO vo in troops) {
				troopNum [vo.type_id] = 0;
			}
			selectTotal = GetSelectTotal ();
			isClear = false;
		} else {
			InitTroopNum(); 
			isClear = true;
		}
		setTroopCount ();
		setLoad ();
		// Reloading makes the rows show the new counts.
		list.ReloadData();
	}
	
	public void onMarch () {
		if (null != onMarchHandler) {
			// Handlers receive the live troopNum dictionary itself, not a copy.
			onMarchHandler(troopNum);
		}
	}
}
