/*
 * A grid cell for one injured troop type in the hospital. It shows the troop's name, level and
 * icon and how many of the held troops are chosen for curing. The text input, the add and subtract
 * buttons, and the slider all write troopVo.cure_count directly, resync the controls, and then
 * send "cureTroopCountChange" to ancestors. setData must run before any of these handlers, because
 * they all read troopVo.
 */
using UnityEngine;
using System;
using WelveLia;

public class HospitalItem : GridItem {
	public UILabel lbTroopName;
	public UILabel lbCureCount;
	public UILabel lblLevel;
	public UIInput countInput;
	public UISlider sliderTroopCountSelect;
	public GameObject disableMask;

	HospitalTroopVO troopVo;


	public HospitalItem ()
	{
	}

	public override void initUI(Transform parent)
	{
		base.initUI(parent);
		transform.parent = parent;
		
		ExtraMethods.Reset(transform);

	}
	
	public void setData(Transform parent, WelveLiaVO clientVO, bool isDisable){

		gameObject.SetActive (true);
		transform.parent = parent;

		troopVo = (HospitalTroopVO)clientVO;


		gameObject.name = troopVo.type_id.ToString();
		
		// The slider holds the fraction cure/hold; for example, 30 of 120 gives 0.25.
		sliderTroopCountSelect.value = (float)troopVo.cure_count / (float)troopVo.hold_count;
		// Id is the troop type, which HospitalListGridItem uses as its lookup key.
		this.Id = troopVo.type_id;
		setIco(CityProxy.Instance.loadTroopIcoTexture(troopVo.troopVO));
		setLbTroopName();
		setLbCureCount();

		lblLevel.text = Utils.getTroopLevel (troopVo.Level);

		disableMask.SetActive (isDisable);
		
	}
	
	public void onInputReturn () {
		if (countInput.value == null || countInput.value.Length == 0) {
			return;
		}
		// Only empty text is skipped before conversion. A value above hold_count is clamped to it,
		// and a negative value becomes 1.
		troopVo.cure_count = System.Convert.ToInt32 (countInput.value);
		if (troopVo.cure_count > troopVo.hold_count) {
			troopVo.cure_count = troopVo.hold_count;
		} else if (troopVo.cure_count < 0) {
			troopVo.cure_count = 1;
		}
		sliderTroopCountSelect.value = (float)troopVo.cure_count / (float)troopVo.hold_count;
		setLbCureCount();
		SendMessageUpwards ("cureTroopCountChange");
		
		
	}

	public void onClickSub () {
		troopVo.cure_count--;
		if (troopVo.cure_count < 0) {
			troopVo.cure_count = 0;
		}
		sliderTroopCountSelect.value = (float)troopVo.cure_count / (float)troopVo.hold_count;
		setLbCureCount();
		SendMessageUpwards ("cureTroopCountChange");
	}

	public void onClickAdd () {
		troopVo.cure_count++;
		if (troopVo.cure_count > troopVo.hold_count) {
			troopVo.cure_count = troopVo.hold_count;
		}
		sliderTroopCountSelect.value = (float)troopVo.cure_count / (float)troopVo.hold_count;
		setLbCureCount();
		SendMessageUpwards ("cureTroopCountChange");


	}
	public void SliderChange()
	{
		// Example: hold 120 with the slider at 0.25 gives 30. The slider itself is not rewritten
		// here because it is the source of the value.
		int num = Convert.ToInt32(troopVo.hold_count * sliderTroopCountSelect.value);
		troopVo.cure_count = num;
		setLbCureCount();
		SendMessageUpwards ("cureTroopCountChange");
	}
	
	public void setLbTroopName()
	{
		lbTroopName.text = troopVo.Name;
	}
	
	public void setLbCureCount()
	{
		lbCureCount.text = string.Format("/{0}",troopVo.hold_count.FormatWithComma());
		countInput.value = troopVo.cure_count.ToString ();
	}

	public void onItemClick(){
		Debug.Log ("-----onItemClick");
	}
}
