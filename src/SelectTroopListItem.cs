/*
 * A row for choosing how many of one troop to pick, with a slider and a text field that stay in
 * step. SetData fills the icon, level and name and sets the starting count. Each add, subtract,
 * slider or typed change works out a proposed count and passes it through the UpdateSelectTotal
 * callback. The count that callback returns is stored, and SetTroopCount redraws both controls
 * from it. isLock makes the change handlers ignore events raised while code is writing to the
 * controls.
 */
using System;
using UnityEngine;
using WelveLia;

public class SelectTroopListItem : ViewListItem {
	/// <summary>
	/// Receives the troop type id, the proposed count and the troop's total, and returns the count
	/// the row keeps.
	/// </summary>
	public delegate int UpdateCapacity(int type_id, int currentCount, int totalCount);
	public UpdateCapacity UpdateSelectTotal;
	public Action<SelectTroopListItem> OnSelectToopNumChange;
	public static string TypeName = "SelectTroopListItem";
	public UILabel lblLevel;
	public UITexture troopIco;
	public UILabel lblTroopName;
	public UISlider slider;
	public UIInput txtNum;
	public TroopVO troop;
	public int currentCount;
	private float sliderValue;

	public override string Type {
		get {
			return TypeName;
		}
	}

	private bool isLock = true;
	public void SetData(TroopVO obj, int selectCount) {
		troop = obj;
		isLock = true;
		troopIco.mainTexture = CityProxy.Instance.loadTroopIcoTexture(troop);
		lblLevel.text = Utils.getTroopLevel(troop.Level);
		lblTroopName.text = troop.name;
		currentCount = selectCount;
		SetTroopCount();
	}

	public void SetTroopCount() {
		isLock = true;
		txtNum.value = currentCount.FormatWithComma();
		// The slider shows the picked share of the troop's total; for example, 30 of 120 gives
		// 0.25.
		slider.value = currentCount * 1.0f / troop.count;
		sliderValue = slider.value;
		isLock = false;
	}

	public void OnAdd() {
		currentCount++;
		currentCount = UpdateSelectTotal(troop.type_id, currentCount, troop.count);
		SetTroopCount();
	}

	public void OnSub() {
		currentCount--;
		currentCount = UpdateSelectTotal(troop.type_id, currentCount, troop.count);
		SetTroopCount();
	}

	public void OnSlider() {
		// Skips slider events where the value has not moved from the one SetTroopCount last wrote.
		if(Mathf.Abs(sliderValue - slider.value) <= Single.Epsilon) {
			return;
		}
		if (isLock) { return; }
		if (troop != null) {
			// Rounds up, so a slider at 0.25 over 10 troops gives 2.5, which becomes 3.
			currentCount = Mathf.CeilToInt((float)troop.count * slider.value);
			currentCount = UpdateSelectTotal(troop.type_id, currentCount, troop.count);
			SetTroopCount();
		}
	}

	public void OnInputChangeValue() {
		if (isLock) { return; }
		if (string.IsNullOrEmpty(txtNum.value)) {
			txtNum.value = "0";
		}
		int value = 0;
		// Commas added by FormatWithComma are removed before parsing, and text that does not parse
		// gives 0.
		int.TryParse(txtNum.value.Replace(",", ""), out value);
		int count = Mathf.Clamp(value, 0, troop.count);
		currentCount = count;
		currentCount = UpdateSelectTotal(troop.type_id, currentCount, troop.count);
		SetTroopCount();
	}
}
