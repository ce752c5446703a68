/*
 * Builds a centring scroll list of BadgeItems from strings and reports which item is centred. Init
 * fills the grid and connects UICenterOnChild's callbacks. After that, whether centring comes from
 * the user or from CenterOnIndex, onCenter recolours the items, stores the index and raises
 * OnCenterOnHandler. OnInitHandler is passed on when UICenterOnChild signals init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataPicker : MonoBehaviour
{
	public UIScrollView scrollView;

	public UICenterOnChild centerOnChild;

	public UIGrid grid;

	public BadgeItem itemTemplate;

	private bool init;

	private int _currentIndex;

	private List<BadgeItem> itemList = new List<BadgeItem>();

	public event Action<int> OnCenterOnHandler;

	public event Action OnInitHandler;

	public int CurrentIndex
	{
		get
		{
			return this._currentIndex;
		}
	}

	public void Init(List<string> items, int type)
	{
		if (this.init)
		{
			return;
		}
		for (int i = 0; i < items.Count; i++)
		{
			BadgeItem badgeItem = UnityEngine.Object.Instantiate<BadgeItem>(this.itemTemplate);
			badgeItem.SetData(i, items[i], type);
			this.grid.AddChild(badgeItem.transform);
			this.itemList.Add(badgeItem);
			badgeItem.transform.Reset();
		}
		this.centerOnChild.onCenter = new UICenterOnChild.OnCenterCallback(this.onCenter);
		this.centerOnChild.onInit = new Action(this.onInit);
	}

	/// <summary>
	/// Indices at or past the item count are ignored. The method calls onCenter directly, so the
	/// event fires even when no scroll happens.
	/// </summary>
	public void CenterOnIndex(int index)
	{
		if (index < this.itemList.Count)
		{
			BadgeItem badgeItem = this.itemList[index];
			this.centerOnChild.CenterOn(badgeItem.transform);
			this.onCenter(badgeItem.gameObject);
		}
	}

	private void onInit()
	{
		if (this.OnInitHandler != null)
		{
			this.OnInitHandler();
		}
	}

	/// <summary>
	/// Highlights only the centred item and gives every other item the plain colour.
	/// </summary>
	private void onCenter(GameObject centerObj)
	{
		BadgeItem component = centerObj.GetComponent<BadgeItem>();
		for (int i = 0; i < this.itemList.Count; i++)
		{
			BadgeItem badgeItem = this.itemList[i];
			if (badgeItem == component)
			{
				badgeItem.SetColor("ffff00");
			}
			else
			{
				badgeItem.SetColor("000000");
			}
		}
		this._currentIndex = component.index;
		if (this.OnCenterOnHandler != null)
		{
			this.OnCenterOnHandler(component.index);
		}
	}
}
