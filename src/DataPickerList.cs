/*
 * Joins three DataPickers into an alliance badge editor whose columns are border, decoration and
 * icon. In Awake, each picker is filled with its list and a type of 0, 1 or 2. When a picker
 * reports init, it is centred on the current badge value, and only then is its selection
 * forwarded. So that first centring raises no OnLeftSelect, OnMidSelect or OnRightSelect event.
 * SetData replaces the badge and re-centres all three columns.
 */
using System;
using WelveLia;
using UnityEngine;

public class DataPickerList : MonoBehaviour
{
	public BadgeItem itemTemplate;

	public DataPicker left;

	public DataPicker mid;

	public DataPicker right;

	private AllianceBadgeVO badgeVO = new AllianceBadgeVO();

	public event Action<int> OnLeftSelect
;

	public event Action<int> OnMidSelect
;

	public event Action<int> OnRightSelect
;

	public void Awake()
	{
		this.left.Init(AllianceBadgeVO.borderList, 0);
		this.mid.Init(AllianceBadgeVO.decoList, 1);
		this.right.Init(AllianceBadgeVO.icoList, 2);
		this.left.OnInitHandler += new Action(this.Left_OnInitHandler);
		this.mid.OnInitHandler += new Action(this.Mid_OnInitHandler);
		this.right.OnInitHandler += new Action(this.Right_OnInitHandler);
	}

	private void Left_OnInitHandler()
	{
		this.left.CenterOnIndex(this.badgeVO.border);
		this.left.OnCenterOnHandler += new Action<int>(this.Left_OnCenterOnHandler);
	}

	private void Mid_OnInitHandler()
	{
		this.mid.CenterOnIndex(this.badgeVO.deco);
		this.mid.OnCenterOnHandler += new Action<int>(this.Mid_OnCenterOnHandler);
	}

	private void Right_OnInitHandler()
	{
		this.right.CenterOnIndex(this.badgeVO.ico);
		this.right.OnCenterOnHandler += new Action<int>(this.Right_OnCenterOnHandler);
	}

	private void Left_OnCenterOnHandler(int index)
	{
		this.OnLeftSelect(index);
	}

	private void Mid_OnCenterOnHandler(int index)
	{
		this.OnMidSelect(index);
	}

	private void Right_OnCenterOnHandler(int index)
	{
		this.OnRightSelect(index);
	}

	/// <summary>
	/// Once the init handlers have subscribed, each re-centre here raises that column's selection
	/// event.
	/// </summary>
	public void SetData(AllianceBadgeVO badgeVO)
	{
		this.badgeVO = badgeVO;
		this.left.CenterOnIndex(this.badgeVO.border);
		this.mid.CenterOnIndex(this.badgeVO.deco);
		this.right.CenterOnIndex(this.badgeVO.ico);
	}
}
