/*
 * Shows one rank group of alliance members as a collapsible section: a title row with the rank and
 * member count, and below it a two-column grid of member items that is filled only while expanded.
 * setData or refreshData stores the member list and its count, then setGrid rebuilds the grid
 * children, resizes the grid's BoxCollider and sizes the background sprites. Grid children are
 * named by their index, so lookup, reuse and removal all go through that name. The add and remove
 * methods edit the stored members list in place and then refresh, so setData must first have been
 * given a non-null list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using WelveLia;
using SELSAVIO.I18N;
using GKServer;

public class AllianceRank : MonoBehaviour {
	public UILabel rankLabel;
	public UILabel numberLabel;
	public GameObject extendClose;
	public GameObject extendOpen;
	public UIGrid grid;
	public UISprite titleSprite;
	public AllianceMembersItem allianceMembersItem;
	public UISprite gridBg;
	public UISprite gridFrame;
	public GameObject hasMemebers;

	/// <summary>
	/// Starts collapsed; initData resets it to collapsed and onClickTitle flips it.
	/// </summary>
	private bool isExtend = false;

	private int position = 0;
	/// <summary>
	/// Cached members.Count used for grid sizing; set to 0 when setData receives null, in which
	/// case members keeps its previous value.
	/// </summary>
	private int count = 0;
	private int titleWidth = 0;
	private int titleHeight = 0;

	public List<AllianceMemberVO> members {get; set;}
	public long allianceID {get; set;}

	/// <summary>
	/// Caches the title size and copies the item prefab's collider size into the grid cells, so
	/// each cell matches one member item.
	/// </summary>
	public void Awake(){
		titleWidth = titleSprite.width;
		titleHeight = titleSprite.height;

		Vector3 gridSize = allianceMembersItem.GetComponent<BoxCollider>().size;
		grid.cellWidth = gridSize.x;
		grid.cellHeight = gridSize.y;
	}

	/// <summary>
	/// Collapses the section and hides the grid children without touching members or count.
	/// </summary>
	public void initData(int type){
		isExtend = false;
		setExtend();
		setGrid(type);
	}

	public void setData(List<AllianceMemberVO> members, int defaultPosition, int type){
		if(members == null){
			count = 0;
			return;
		}
		// The rank comes from the first member's alliance_pos; an empty list falls back to
		// defaultPosition, and a position of 0 or less shows the "new" text instead of a rank.
		if(members.Count > 0){
			allianceID = members[0].alliance_id;
			position = members[0].alliance_pos;
		}else{
			position = defaultPosition;
		}
		
		this.members = members;
		rankLabel.text = position > 0 ? string.Format(I18n.T("common.rank.value"),position) : I18n.T("common.new");
		refreshData(type);
	}

	public void setNumber(int count){
        numberLabel.text = count.FormatWithComma();
		hasMemebers.SetActive(count > 0);
	}

	private void setExtend(){
		extendClose.SetActive(isExtend);
		extendOpen.SetActive(!isExtend);
	}
	
	public void setGrid(int type){
		if(isExtend){
			int gridChildCount = grid.transform.childCount;
			// i is declared outside the loop so the creation loop below continues from
			// gridChildCount. Example: 3 existing children and count 5 rebinds 0 to 2 and creates
			// 3 and 4; count 1 rebinds 0 and destroys 1 and 2.
			int i = 0;
			for(;i < gridChildCount;i++){
				Transform child = grid.transform.FindChild(i.ToString());
				if(child != null){
					if(i < count){
						child.gameObject.SetActive(true);
						child.GetComponent<AllianceMembersItem>().initData(members[i], i, type);
					} else {
						grid.RemoveChild(child);
						child.gameObject.SetActive(false);
						UnityEngine.Object.Destroy(child.gameObject);
					}
				}
			}
			if(count > gridChildCount){
				for(;i < count;i++){
					// New items are named by their index so later FindChild calls can locate them;
					// initUI runs before initData.
					AllianceMembersItem item = UnityEngine.Object.Instantiate(allianceMembersItem);
                    item.gameObject.name = i.ToString();
					grid.AddChild(item.transform);
					item.initUI();
					item.initData(members[i], i, type);
				}
			}
		} else {
			// When collapsed, children are only hidden, not destroyed, so expanding again reuses
			// them.
			int gridChildCount = grid.transform.childCount;
			for(int i = 0;i < gridChildCount;i++){
				Transform child = grid.transform.FindChild(i.ToString());
				if(child != null){
					child.gameObject.SetActive(false);
				}
			}
		}
		
		grid.Reposition();

		// The collider spans the title width and the grid height below the title, with its center
		// offset by half its size so its top-left corner stays at the grid origin; collapsed, it
		// gets zero height.
		BoxCollider boxCollider = grid.GetComponent<BoxCollider>();
		Vector3 boxOriginCenter = boxCollider.center;
		Vector3 boxOriginSize = boxCollider.size;
		boxOriginSize.x = titleWidth;
		if(isExtend){
			boxOriginSize.y = getHeight() - titleHeight;
		}else{
			boxOriginSize.y = 0;
		}

		boxOriginCenter.x = boxOriginSize.x * 0.5f;
		boxOriginCenter.y = -boxOriginSize.y * 0.5f;
		boxCollider.size = boxOriginSize;
		boxCollider.center = boxOriginCenter;

		setGridBgSize();
	}

	public void refreshData(int type){
		count = members.Count;
		setNumber(count);
		setExtend();
		setGrid(type);
	}
	
	public void onClickTitle(int type){
		isExtend = !isExtend;
		setExtend();
		setGrid(type);
	}

	/// <summary>
	/// Height of the whole section: the title alone, plus the member rows when expanded and
	/// non-empty.
	/// </summary>
	public float getHeight(){
		float gridHeight = titleHeight;
		if(isExtend && count > 0){
			gridHeight += getGridHeight();
		}
		return gridHeight;
	}

	private void setGridBgSize(){
		if(isExtend){
			int height = Convert.ToInt32(getGridHeight());
			if(height == 0){
				gridBg.gameObject.SetActive(false);
				gridFrame.gameObject.SetActive(false);
			}else{
				gridBg.gameObject.SetActive(true);
				gridFrame.gameObject.SetActive(true);
				// Background width is one cell width per column; the frame is drawn 6 units taller
				// than the background.
				int width = Convert.ToInt32(grid.cellWidth * grid.maxPerLine);
				gridBg.width = width;
				gridBg.height = height;

				gridFrame.width = width;
				gridFrame.height = height + 6;

			}
		}else{
			gridBg.gameObject.SetActive(false);
			gridFrame.gameObject.SetActive(false);
		}
	}

	private float getGridHeight(){
		if(isExtend && count > 0){
			// Two members per row, rounded up: count 5 gives 3 rows, count 4 gives 2.
			int w = count % 2 == 0 ? count / 2 : count / 2 + 1;
			return w * grid.cellHeight;
		}
		return 0;
	}

	/// <summary>
	/// Does nothing while collapsed or empty; otherwise asks each grid child that carries a member
	/// item to hide its menu.
	/// </summary>
	public void hideItemMenus(){
		if(!isExtend || count == 0)
			return;

		int numChildren = grid.transform.childCount;
		for (int i = 0; i < numChildren; i++){
			Transform child = grid.transform.GetChild(i);
			AllianceMembersItem item = child.GetComponent<AllianceMembersItem>();
			if(item != null){
				item.hideMenu();
			}
		}
	}

	/// <summary>
	/// Removes the first member with a matching id and refreshes; an unknown id changes nothing and
	/// skips the refresh.
	/// </summary>
	public void RemoveMember(long id, int type)
	{
		AllianceMemberVO member = members.Find(m => m.id == id);
		if (member != null)
		{
			members.Remove(member);
			refreshData(type);
		}
	}

	public AllianceMemberVO FindMember(long id)
	{
		return members.Find(m => m.id == id);
	}

	/// <summary>
	/// Same as RemoveMember but returns the removed member, or null when no id matched.
	/// </summary>
	public AllianceMemberVO GetAndRemoveMember(long id, int type)
	{
		AllianceMemberVO member = members.Find(m => m.id == id);
		if (member != null)
		{
			members.Remove(member);
			refreshData(type);
		}
		return member;
	}

	public void AddMember(AllianceMemberVO memberVO, int type)
	{
		members.Add(memberVO);
		refreshData(type);
	}
}
