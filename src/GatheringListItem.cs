/*
 * Shows one gathering report row: title, a coordinate link that opens the map, time, a new flag,
 * the gathered resource line centred in the row, and a strip of found items. SetData stores the
 * content, fills the labels, then calls SetResource for the resource layout and SetItems for the
 * item strip. GatheringItem instances are kept in itemList across calls, so a recycled row reuses
 * them and only instantiates more from itemTemplate when a report has more items than before.
 * Vertical drags on an item are passed to the owning list's drag panel, so swiping over the strip
 * still scrolls the outer list.
 */
using UnityEngine;
using WelveLia;
using System;
using System.Collections.Generic;
using SELSAVIO;

public class GatheringListItem : ViewListItem {

	public static string TypeName = "GatheringListItem";

	public UILabel lblResType;
	public LinkButton linkCoord;
	public UILabel lblTime;
	public UILabel newFlag;
	public UILabel lblResTitle;
	public UILabel lblItemTitle;
	public UISprite resIco;
	public UILabel lblResDesc;
	public UILabel lblResNumber;
	public GameObject itemGroup;
	public GatheringItem itemTemplate;
	public UILabel lblNoItems;
	public UIScrollView scroll;
	public UIGrid grid;

	List<GatheringItem> itemList = new List<GatheringItem>();

	GatheringContent content;

	Vector3 oldScollPos;

	public override string Type{
		get{
			return TypeName;
		}
	}

	public void Awake () {
		// Records the scroll view's starting local position at creation.
		oldScollPos = scroll.transform.localPosition;
	}

	public void SetData(GatheringContent content){
		this.content = content;
		lblResType.text = content.title;
		linkCoord.SetLinkText("X: " + content.x + " Y: " + content.y, content.x, content.y);
		linkCoord.OnLinkHandler += OnLinkHandler;
		lblTime.text = content.formatTime();
		newFlag.text = SELSAVIO.I18N.I18n.T("common.new");
		newFlag.gameObject.SetActive(content.isNew);
		lblResTitle.text = SELSAVIO.I18N.I18n.T("common.resourcegathered");
		lblItemTitle.text = SELSAVIO.I18N.I18n.T("common.itemsfound");

		SetResource();
		SetItems();
		
		// When more than one row is visible, gives this row's scroll panel the same depth as the
		// first visible GatheringListItem's panel, which may be this row itself.
		if(ListView != null && ListView.VisibleItems.Count > 1){
			foreach (IListItem item in ListView.VisibleItems) {
				if(item is GatheringListItem){
					scroll.panel.depth = (item as GatheringListItem).scroll.panel.depth;
					break;
				}
			}
		}
	}

	void OnLinkHandler(int x, int y){
		MessageProxy.Instance.LinkToMapCoord(x, y);
	}
	
	void SetResource(){
		resIco.spriteName = content.resIco;
		lblResDesc.text = content.resDesc;
		lblResNumber.text = " +" + ExtraMethods.FormatWithComma(content.gathered_amount);

		int totalWidth = resIco.width + lblResDesc.width;
		// Treats the row as 520 units wide and centres the icon-plus-description block; the result
		// is the icon's x centre. Example: icon 40 and description 200 give (520-240)*0.5+20 =
		// 160, and the description then starts at 160+20+10 = 190.
		float leftMovement = (520 - totalWidth)*0.5f + resIco.width*0.5f;
		Vector3 localPosition = resIco.transform.localPosition;
		localPosition.x = leftMovement;
		resIco.transform.localPosition = localPosition;

		localPosition = lblResDesc.transform.localPosition;
		localPosition.x = leftMovement + resIco.width*0.5f + 10;
		lblResDesc.transform.localPosition = localPosition;

		Utils.ConnectLabel(lblResDesc, lblResNumber, 0, false, 0);
	}

	void SetItems(){

		// Hides every tracked item first, so items left over from a longer earlier report stay
		// hidden when this report has fewer.
		foreach (GatheringItem item in itemList) {
			item.gameObject.SetActive(false);
	
		}

		// Also hides every child the grid lists, covering children that are not tracked in
		// itemList.
		List<Transform> transformList = itemGroup.GetComponent<UIGrid>().GetChildList();
		foreach (Transform tr in transformList) {
			tr.gameObject.SetActive(false);
		}

		// With a null or empty item list, only the no-items label is shown, and the grid and
		// scroll view are not touched.
		if (content.items == null || content.items.Count == 0) {
			lblNoItems.gameObject.SetActive(true);
			lblNoItems.text = SELSAVIO.I18N.I18n.T("common.noitems");
		} else {
			lblNoItems.gameObject.SetActive(false);
			for (int i = 0, cnt = content.items.Count; i < cnt; i++) {
				GatheringItem item = null;
				// Reuses the instance at this index if one exists; a new one is parented, reset,
				// tracked and subscribed to DragHandler once, so reused items are not subscribed
				// again.
				if (i < itemList.Count) {
					item = itemList[i];
				} else {
					item = GameObject.Instantiate<GatheringItem>(itemTemplate);
					item.transform.parent = itemGroup.transform;
					item.transform.Reset();
					itemList.Add(item);
					item.DragHandler += DragHandler;
				}
				item.gameObject.SetActive(true);
				item.SetData(content.items[i]);
			}

			// Set UIScrollView and UIGrid
			if(content.items.Count > 4){
				// Five or more items enable scrolling and anchor the grid on its left edge at x
				// -190; four or fewer disable scrolling and centre the grid at the origin.
				scroll.enabled = true;
				grid.transform.localPosition = new Vector3(-190, 0, 0);
				grid.pivot = UIWidget.Pivot.Left;
			}else{
				scroll.enabled = false;
				grid.transform.localPosition = Vector3.zero;
				grid.pivot = UIWidget.Pivot.Center;
			}

			// Lays out the active children under the chosen pivot before the scroll view is reset
			// to its start.
			grid.Reposition();
			scroll.ResetPosition();
		}
	}

	void DragHandler(Vector2 delta){
		// Moves the outer list by four times the vertical drag, e.g. delta.y 10 shifts the target
		// by 40 units; the strength given to Begin is then overwritten with 8.
		Vector3 newPos = ListView.dragPanel.transform.localPosition + new Vector3(0, delta.y*4, 0);
		SpringPanel sp = SpringPanel.Begin(ListView.dragPanel.gameObject, newPos, 13f);
		sp.strength = 8;
	}
}
