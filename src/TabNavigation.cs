/*
 * Draws a row or column of tab buttons cloned from a hidden template and keeps them matched to the
 * container's pages. AddPageAt and RemovePageAt change the tabs list and the id lookup, then
 * DrawLayout sizes and places every tab. A click raises ToggleSelected, which TabPanel answers
 * with OpenPageAt; that sets the toggles and restyles the selected tab and its neighbours by
 * distance and depth. Layout flags get defaults in Awake, and changes made after pages exist take
 * effect on the next DrawLayout.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TabNavigation : GKPageViewContainer
{
	public TabButton tabTemplate;

	#region size
	public const int BG_WIDTH = 1000;
	public const int TOTAL_WIDTH = 1000;
	public const int TOTAL_HEIGHT = 556;
	#endregion

	#region events
	public event Action<int,string> ToggleSelected;
	#endregion
	public const int OVERLAY_DEPTH_MAX = 11;
	/// <summary>
	/// Single-slot array used as a shared counter, so setUnselectStyle's decrement carries over
	/// from one tab to the next.
	/// </summary>
	private int[] overlayDepth;

	#region color
	private readonly Color COLOR_SELECT_TEXT_1 = new Color(0.9882353f,1f,0.8f);
	private readonly Color COLOR_SELECT_EFFECT_1 = new Color(0.2627451f,0.14117648f,0);
	
	private readonly Color COLOR_UNSELECT_TEXT_1 = new Color(0.56078434f,0.6862745f,0.75686276f);
	private readonly Color COLOR_UNSELECT_EFFECT_1 = new Color(0.02745098f,0.105882354f,0.15294118f);
	
	private readonly Color COLOR_SELECT_TEXT_2 = new Color(0.92156863f,0.9137255f,0.8980392f);
	private readonly Color COLOR_SELECT_EFFECT_2 = new Color(0,0,0);
	
	private readonly Color COLOR_UNSELECT_TEXT_2 = new Color(0.6f,0.6f,0.6f);
	private readonly Color COLOR_UNSELECT_EFFECT_2 = new Color(0.24705882f,0.24705882f,0.24705882f);
	#endregion
	//当前是否是碰撞点击按钮
	public bool isOverlay 
	{
		set;
		get;
	}
	//是否显示在中间
	public bool isCenter 
	{
		set;
		get;
	}
	//是否自动设置按钮缩放 （首次一定要设置）
	public bool isScale 
	{
		set;
		get;
	}
	//是否横节点样式
	public bool isHorizontal
	{
		set;
		get;
	}

	private List<TabButton> tabs = new List<TabButton>();
	/// <summary>
	/// Id lookup for GetTabById; the first tab added under an id keeps it.
	/// </summary>
	private Dictionary<string,TabButton> tabLib = new Dictionary<string, TabButton>();
	//变的文字颜色
	public bool isColor
	{
		set;
		get;
	}
	//变 0 无颜色1 蓝色 2 灰色 
	public int colorType
	{
		set;
		get;
	}
	//没选中的按钮下移
	public bool isUnselectDown
	{
		set;
		get;
	}
	/// <summary>
	/// Index of the open tab, -1 before any page is opened; clicks on that tab raise nothing.
	/// </summary>
	public int currentId = -1;

	public void Awake()
	{
		//默认以下参数
		isOverlay = true;
		isScale = true;
		isCenter = false;
		isHorizontal = true;
		isColor = true;
		colorType = 1;
		isUnselectDown = true;
		//容错处理
		overlayDepth = new int[1];
		// isHorizontal was just set true, so here Width becomes BG_WIDTH and Height is left unset.
		if(isHorizontal){
			Width = BG_WIDTH;
		}else{
			Height = TOTAL_HEIGHT;
		}

		if(Application.isPlaying)
		{
			// The template stays hidden at play time so only its clones appear.
			tabTemplate.gameObject.SetActive(false);
		}
	}
	public override void AddPageAt (int index,string id,string title = null, GameObject content = null)
	{
		if(title == null){
			throw new System.ArgumentNullException("title");
		}
		base.AddPageAt (index, id, title, content);
		TabButton tab = (TabButton)Instantiate(tabTemplate);
		tab.gameObject.SetActive (true);
		// Scale is saved and restored because reparenting keeps world scale and would change the
		// clone's local scale.
		Vector3 localScale = tab.transform.localScale;
		tab.transform.parent = this.transform;
		tab.transform.localScale = localScale;
		tab.transform.localRotation = Quaternion.identity;
		tab.lblTitle.text = title;
		tab.toggle.value = false;
		tab.toggle.group = 1;
		tabs.Insert(index,tab);
		if(!tabLib.ContainsKey(id))
		{
			tabLib.Add(id,tab);
		}
		//监听点击事件
		UIEventListener.Get (tab.gameObject).onClick = OnButtonClicked;
		DrawLayout ();
	}

	public void DrawLayout()
	{
		if(NumPages <= 0){
			return;
		}
		if (isHorizontal) {	//横栏目
			int buttonWidth = 0;
			if (isOverlay) {
				// Example with Width 1000 and 3 overlapping tabs: (1000 - 136) / 3 = 288, plus 68
				// gives 356, which isScale then caps at 333.
				buttonWidth = (Width - 68 * (NumPages - 1)) / NumPages;
				buttonWidth += 68;//这个是有效宽度
			} else {
				buttonWidth = Width / NumPages;
			}
			if (isScale) {
				//按比例缩放至最大宽度为1/3
				if (buttonWidth > Width / 3) {
					buttonWidth = Width / 3;
				}
			} else if (tabs.Count > 0) {//有以下Size即可
				buttonWidth = tabs [0].Width;
			} else {
				buttonWidth = 200;
			}
			float drawX = 0;
			if (isCenter) {
				// With 2 plain tabs of 333 each, drawX is (1000 - 666) >> 1 = 167.
				drawX = (Width - buttonWidth * NumPages) >> 1;
			} else if (isOverlay) {
				drawX = 0.7f;
			}
			for (int i = 0; i < NumPages; ++i) {
				TabButton tab = tabs [i];
				tab.isOverlay = isOverlay;
				tab.isHorizontal = isHorizontal;
				tab.Width = buttonWidth;
				tab.transform.localPosition = new Vector3 (drawX, 0, 0);
				if (isOverlay) {
					drawX += tab.OverlayWidth();
				} else {
					drawX += buttonWidth;
				}

			}
		} else {	//竖直栏目
			int buttonWidth = 0;
			int buttonHeight = 0;

			// Vertical tabs all take the template's size, which setTabButtonWidth and
			// setTabButtonHeight change.
			buttonHeight = tabTemplate.Height;
			buttonWidth = tabTemplate.Width;
			float drawY = 0;
			if (isCenter) {
				drawY = (Height - buttonHeight * NumPages) >> 1;
			}
			for (int i = 0; i < NumPages; ++i) {
				TabButton tab = tabs [i];
				tab.isOverlay = isOverlay;
				tab.isHorizontal = isHorizontal;
				tab.Height = buttonHeight;
				tab.Width = buttonWidth;
				tab.transform.localPosition = new Vector3 (0, drawY, 0);
				if (isOverlay) {
					drawY -= tab.OverlayHeight();
				} else {
					drawY -= buttonHeight;
				}

			}
		}
	}
	public override void OpenPageAt (int index,object data = null)
	{
		base.OpenPageAt (index,data);
		foreach (TabButton tab in tabs) {
			SetToggleCheckedStatus (tab, false);
		}
		// Every toggle is cleared first so only the opened tab ends up checked.
		SetToggleCheckedStatus (tabs [index], true);
		setColorButtonColor(index);
		currentId = index;
	}
	
	public override void RemovePageAt (int index)
	{
		base.RemovePageAt (index);
		GameObject panel = tabs [index].gameObject;
		string removedId = null;
		// The id is found by a reverse search over tabLib because only the index is passed in.
		foreach (KeyValuePair<string,TabButton> entry in tabLib) {
			if (entry.Value == tabs [index]) {
				removedId = entry.Key;
				break;
			}
		}
		if (removedId != null) {
			tabLib.Remove (removedId);
		}
		tabs.RemoveAt (index);
		Destroy (panel);
		DrawLayout ();
	}
	
	static void SetToggleCheckedStatus(TabButton tab,bool isChecked)
	{
		if (tab != null)
		{
			tab.toggle.value = isChecked;
		}
	}

	public void setColorButtonColor(int index)
	{
		// Styling needs isColor and at least two pages; with one page the tab keeps its look.
		if(isColor && NumPages > 1)
		{
			if(colorType == 1)
			{
				tabs [index].lblTitle.color = COLOR_SELECT_TEXT_1;
				tabs [index].lblTitle.effectColor = COLOR_SELECT_EFFECT_1;
			}
			else if(colorType == 2)
			{
				tabs [index].lblTitle.color = COLOR_SELECT_TEXT_2;
				tabs [index].lblTitle.effectColor = COLOR_SELECT_EFFECT_2; 
			}
			if(isUnselectDown)
			{
				tabs [index].lblTitle.transform.localPosition = tabs [index].GetComponent<BoxCollider> ().center;
			}
			tabs [index].lblTitle.fontSize = 28;
			tabs [index].setDepth2(OVERLAY_DEPTH_MAX);
			// Depths traced for index 2 of 5 pages: the selected tab gets 11, tabs 1 and 3 get 9,
			// and tabs 0 and 4 get 7, because the counter restarts at 9 on each side and drops by
			// 2 per tab.
			overlayDepth[0] = 9;

			for(int i = index - 1;i >= 0;i--)
			{
				setUnselectStyle(i,index,overlayDepth,true);
			}
			overlayDepth[0] = 9;
			for(int i = index + 1;i < NumPages;i++)
			{
				setUnselectStyle(i,index,overlayDepth,false);
			}
		}
	}

	void OnButtonClicked(GameObject target)
	{
		int index = tabs.IndexOf (target.GetComponent<TabButton>());
		// currentId is set before the event, so a second click on the same tab is ignored even if
		// no page opens.
		if (ToggleSelected != null && currentId != index)
		{
			currentId = index;
			ToggleSelected(index,pages[index].id);
		}
	}
	public TabButton GetTabById(string id)
	{
		TabButton tab = null;
		if(tabLib.ContainsKey(id)){
			tab = tabLib[id];
		}
		return tab;
	}

	#region public init function
	public int Width
	{
		set;
		get;
	}
	public int Height
	{
		set;
		get;
	}
	public void setTabButtonWidth(int width)
	{
		tabTemplate.Width = width;
	}
	public void setTabButtonHeight(int height)
	{
		tabTemplate.Height = height;
	}
	public void setButtonToggleGroup(int group)
	{
		for (int i = 0; i < NumPages; ++i) {
			tabs[i].toggle.group = group;
		}
	}
	#endregion

	private void setUnselectStyle(int i,int index,int[] depth,bool isBefore)
	{
		if(isOverlay)
		{
			// Overlay tabs pick a darker sprite by distance from the selected tab, capped at 5:
			// tab_dark_1 next to it, tab_dark_2 one further away.
			tabs[i].checkSprite.spriteName = String.Format("tab_dark_{0}",Math.Min(isBefore ? index - i : i - index,5));
		}
		if(colorType == 1)
		{
			tabs[i].lblTitle.color = COLOR_UNSELECT_TEXT_1;
			tabs[i].lblTitle.effectColor = COLOR_UNSELECT_EFFECT_1;
		}
		else if(colorType == 2)
		{
			tabs[i].lblTitle.color = COLOR_UNSELECT_TEXT_2;
			tabs[i].lblTitle.effectColor = COLOR_UNSELECT_EFFECT_2;
		}
		if(isUnselectDown)
		{
			Vector3 pos = tabs[i].GetComponent<BoxCollider>().center;
			if(isHorizontal)
			{
				// Unselected titles sit 4 below the collider centre (4 left of it in vertical
				// mode), while the selected title sits on it.
				pos.y -= 4;
				tabs[i].lblTitle.transform.localPosition = pos;
			}
			else
			{
				pos.x -= 4;
				tabs[i].lblTitle.transform.localPosition = pos;
			}
		}
		tabs[i].lblTitle.fontSize = 20;
		tabs[i].setDepth1(depth[0]);
		depth[0] -= 2;
	}
	/// <summary>
	/// 设置开关状态
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="value">If set to <c>true</c> value.</param>
	public void setButtonToggleValue(int index,bool value)
	{
		tabs [index].toggle.value = value;
	}
}
