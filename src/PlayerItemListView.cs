/*
 * Shows the player's backpack as a scrolling list of grid rows plus a detail panel for the
 * selected item. In that panel a use count is chosen by slider, text input or the +/- buttons and
 * then sent to the item proxy. Items are sorted by id and split into rows by base-class code;
 * currItem holds the selected id, or -1 when nothing is selected. Each row that is built records
 * the counts of its items in sawItems. removeNewItemsFlag later clears the new flag of every
 * recorded item whose count has not grown since then.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

[ContentID("player_item")]
[Register(typeof(PlayerItemListMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class PlayerItemListView : GridItemListView {
	
	public UILabel label_name;
	public UILabel label_useCount;
	public UISlider slider_use;
	public UILabel label_desc;
	public UILabel label_use;
	public UITexture texture_ico;
	public UIButton btn_use;
	public UIInput countInput;
    
    /// <summary>
    /// useCount is kept within 1..totalCount by the input handlers; totalCount is the selected
    /// item's owned count.
    /// </summary>
    private int useCount;
    private int totalCount;
	
	/// <summary>
	/// Maps item id to the count seen when its row was built; removeNewItemsFlag reads it and then
	/// empties it.
	/// </summary>
	private Dictionary<int,int> sawItems;
	
	public PlayerItemListView () : base()
	{
		
	}
	
	public void Awake () {
		base.Awake ();
		listView.dragPanel.GetComponent<UIPanel> ().clipSoftness = new UnityEngine.Vector2 (0f, 8f);
		listView.itemForRowAtIndexPath =new GKListView.GetItem(ItemForRowAtIndexPath);
		label_use.text = I18n.T("common.use");
		sawItems = new Dictionary<int , int>();
	}
	
	public void initData(Dictionary<int, WelveLia.ItemVO> playerItemList){
		List<WelveLiaVO> temp = getItems(playerItemList);
		initData(temp);
		// When there are items, the first item of the first row is described and highlighted; when
		// there are none, the detail panel is hidden.
		if(datas.Count > 0){
			WelveLia.ItemVO iv = (WelveLia.ItemVO)datas[0][0];
			setItemDesc (iv);
            setSelcet(iv.id,true);
            showDesc();
		}else{
            hideDesc();
		}
		removeNewItemsFlag();
	}
	
	private void setItemDesc(WelveLia.ItemVO iv){
        // Each new selection resets the use count to 1.
        useCount = 1;
        totalCount = iv.count;
		currItem = iv.id;
		label_name.text = iv.name;
		texture_ico.mainTexture = ItemProxy.Instance.loadIcoTexture(iv);
        label_desc.text = ItemProxy.Instance.getItemDesc(iv.id);
        label_useCount.text = string.Format("/{0}", ExtraMethods.FormatWithComma(totalCount));
        if (ItemProxy.Instance.isShowUseInPlayerItem(iv))
        {
            showCount(iv);
        }
        else
        {
            hideCount(iv);
        }
	}
	
	public IListItem ItemForRowAtIndexPath(GKListView listView, int index){
		ListGridItem cell = initListViewCell(listView,index);
			
		cell.addItemIntoGrid(datas[index]);
		
		// Each row the list builds records its items' counts, so their new flags can be cleared
		// later.
		saveSawItems(index);
		
		return cell;
	}
	
	public void clickItem(string id){
		int newID = Convert.ToInt32(id);
		// Clicking the item that is already selected does nothing. Otherwise the old highlight is
		// cleared first, and setItemDesc sets currItem to the new id before the new highlight is
		// applied.
		if(newID == currItem){
			return;
		}else{
			if(currItem != -1){
				setSelcet(currItem,false);
			}
			base.clickItem(id);
            setItemDesc(ItemProxy.Instance.getPlayerItemVO(newID));
            setSelcet(currItem, true);
		}
	}
	
	public void clickItemUse(){
		// Nothing is used when no item is selected or the count is below 1.
		if (currItem == -1 || useCount<1) {
			return;
		}
		// Item 40101 is not used directly; it opens the 'player_changename_content' window with
		// that id instead.
		if (currItem == 40101) {
			GetAndUseItemData itemData = new GetAndUseItemData (new int[]{ 40101 }, null, string.Empty, null, null, null, true);
			QuickWindow.instance.Show ("player_changename_content", itemData);
		} else {
			// The button stays disabled until either callback of the use request arrives. The
			// checks skip re-enabling if the view has been destroyed in the meantime.
			Utils.disabledButton(btn_use);
            ItemProxy.Instance.useItem(currItem, useCount, null, true, () => {
                if (this != null && btn_use != null)
                {
	                Utils.enabledButton(btn_use);
				}
            }, () => {
                if (this != null && btn_use != null)
                {
	                Utils.enabledButton(btn_use);
				}
            });
		}
	}
    public void onSliderChange()
    {
        // Example: a slider at 0.5 with totalCount 7 gives Convert.ToInt32(3.5) = 4, because
        // halves round to even. A slider at 0 gives 0, which is raised to 1 and the slider is
        // snapped to 1/7.
        useCount = Convert.ToInt32(slider_use.value * totalCount);
        if (useCount < 1)
        {
            useCount = 1;
            slider_use.value = (float)useCount / (float)totalCount;
        }
        countInput.value = ExtraMethods.FormatWithComma(useCount);
        label_useCount.text = string.Format("/{0}", ExtraMethods.FormatWithComma(totalCount));
    }

    public void onInputReturn()
    {
        // An empty field is left as it is, and useCount keeps its value.
        if (countInput.value == null || countInput.value.Length == 0)
        {
            return;
        }
        int parsed;
        // Thousands separators are accepted under the invariant culture, so '1,200' parses to
        // 1200; text that cannot be parsed is replaced by the current count.
        if (!int.TryParse(countInput.value, NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsed))
        {
            countInput.value = ExtraMethods.FormatWithComma(useCount);
            return;
        }
        useCount = parsed;
        // Example: with totalCount 5, an input of 9 becomes 5, and an input of 0 or a negative
        // number becomes 1.
        if (useCount > totalCount)
        {
            useCount = totalCount;
        }
        else if (useCount < 1)
        {
            useCount = 1;
        }
        slider_use.value = (float)useCount / (float)totalCount;
        countInput.value = ExtraMethods.FormatWithComma(useCount);
    }

    public void onClickSubCount()
    {
        // The count cannot go below 1, and the slider follows the new count.
        useCount--;
        if (useCount < 1)
        {
            useCount = 1;
        }
        countInput.value = ExtraMethods.FormatWithComma(useCount);
        slider_use.value = (float)useCount / (float)totalCount;
    }

    public void onClickAddCount()
    {
        // The count cannot go above the owned total.
        useCount++;
        if (useCount > totalCount)
        {
            useCount = totalCount;
        }
        countInput.value = ExtraMethods.FormatWithComma(useCount);
        slider_use.value = (float)useCount / (float)totalCount;
    }

    private void showCount(WelveLia.ItemVO iv)
    {
        btn_use.gameObject.SetActive(true);
        // Only items whose multipleUse equals 1 show the slider, input and total label; the others
        // are used with the count of 1 set by setItemDesc.
        if (iv.multipleUse == 1)
        {
            slider_use.gameObject.SetActive(true);
            slider_use.value = (float)useCount / (float)totalCount;
            countInput.gameObject.SetActive(true);
            countInput.value = ExtraMethods.FormatWithComma(useCount);
            label_useCount.gameObject.SetActive(true);
            label_useCount.text = string.Format("/{0}", ExtraMethods.FormatWithComma(totalCount));
        }
        else
        {
            slider_use.gameObject.SetActive(false);
            countInput.gameObject.SetActive(false);
            label_useCount.gameObject.SetActive(false);
        }
    }

    private void hideCount(WelveLia.ItemVO iv)
    {
         btn_use.gameObject.SetActive(false);
         slider_use.gameObject.SetActive(false);
         countInput.gameObject.SetActive(false);
         label_useCount.gameObject.SetActive(false);
    }
    
    public void showDesc(){
    	// The detail panel is the parent object of the name label.
    	label_name.transform.parent.gameObject.SetActive(true);
    }
    
    public void hideDesc(){
    	label_name.transform.parent.gameObject.SetActive(false);
    }
	
	/// <summary>
	/// Rows are rebuilt with the new counts, and the description is refreshed only if the selected
	/// item is in a visible row.
	/// </summary>
	public void setChangeItem(){
		listView.ReloadData();
		if(setSelcet(currItem,true)){
            setItemDesc(ItemProxy.Instance.getPlayerItemVO(currItem));
		}
	}
	
	/// <summary>
	/// Rebuilds rows from a fresh item set. The current selection is kept if the player still owns
	/// it, otherwise the first item is chosen; with no items, currItem becomes -1 and the panel is
	/// hidden.
	/// </summary>
	public void resetListView(Dictionary<int, WelveLia.ItemVO> playerItemList){
		List<WelveLiaVO> temp = getItems(playerItemList);
		formatDatas(temp);
		setEmptyWarning();
		listView.ReloadData();
		if(datas.Count > 0){
            WelveLia.ItemVO iv = ItemProxy.Instance.getPlayerItemVO(currItem);
            if (iv == null)
            {
                iv = (WelveLia.ItemVO)datas[0][0];
            }
            setItemDesc(iv);
            setSelcet(iv.id, true);
            showDesc();
		}else{
			currItem = -1;
            hideDesc();
		}
	}

	/// <summary>
	/// Searches only the rows the list currently shows, so an item scrolled out of view is not
	/// found and false is returned.
	/// </summary>
	public bool setSelcet(int itemID,bool isSelcet){
		bool isFound = false;
		List<IListItem> temp = listView.VisibleItems;
		foreach(IListItem item in temp){
			PlayerListGridItem listItem = (PlayerListGridItem) item;
			PlayerItem temp2 = listItem.getItem(itemID);
			if(temp2 != null){
				temp2.setSelect(isSelcet);
				isFound = true;
				break;
			}
		}
		return isFound;
	}
	
	public void OnDestroy(){
		clearData();
		removeNewItemsFlag();
	}
	
	/// <summary>
	/// A later build of the same row overwrites the stored count, so the last count shown is what
	/// removeNewItemsFlag compares against.
	/// </summary>
	private void saveSawItems(int index){
		List<WelveLiaVO> temp = datas[index];
		foreach(WelveLiaVO t in temp){
			WelveLia.ItemVO iv = (WelveLia.ItemVO)t;
			if(sawItems.ContainsKey(iv.id)){
				sawItems[iv.id] =  iv.count;
			}else{
				sawItems.Add(iv.id,iv.count);
			}
		}
	}
	
	public void removeNewItemsFlag(){
		// An item the player no longer owns has its stored preferences removed. An owned item
		// loses its new flag only if its count is not above the count that was seen.
		foreach(KeyValuePair<int,int> pair in sawItems){
			WelveLia.ItemVO iv = ItemProxy.Instance.getPlayerItemVO(pair.Key);
			if(iv == null){
				ItemProxy.Instance.removeItemPlayerPrefs(pair.Key);
			}else{
				if(iv.count <= pair.Value){
					ItemProxy.Instance.removePlayerItemNewFlag(iv);
				}
			}
		}
		
		sawItems.Clear();
		
		// Listeners are told that the new-item markers changed, even when nothing was removed.
		Facade.Instance.SendNotification(new ItemNotication("player_item_new_point_change", null));
	}
	
	public WelveLia.ItemVO getItem(int id){
		foreach(List<WelveLiaVO> datalist in datas){
			foreach(WelveLiaVO vo in datalist){
                WelveLia.ItemVO iv = (WelveLia.ItemVO)vo;
				if(iv.id == id){
					return iv;
				}
			}
		}
		return null;
	}
	
	private List<WelveLiaVO> getItems(Dictionary<int, WelveLia.ItemVO> playerItemList){
		List<WelveLiaVO> temp = new List<WelveLiaVO>(playerItemList.Count);
		foreach(WelveLia.ItemVO vo in playerItemList.Values){
			temp.Add(vo);
		}
		// Orders items by ascending id.
		temp.Sort(delegate(WelveLiaVO t1, WelveLiaVO t2) { 
			 WelveLia.ItemVO p1 = (WelveLia.ItemVO) t1;
			 WelveLia.ItemVO p2 = (WelveLia.ItemVO) t2;
			if(p1.id < p2.id){
				return -1;
			}else{
				return 1;
			}
		 });		
		return temp;
	}
}
