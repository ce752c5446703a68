/*
 * Keeps a TabNavigation and a SwapPage in step with its own page list: each add, remove or open is
 * applied to the container, the tabs and the pages at the same index. Tab clicks come back through
 * ToggleSelected and open the matching page.
 */
using UnityEngine;

using System;

public class TabPanel : GKPageViewContainer
{
	public TabNavigation tab;
	public SwapPage page;

	public event Action<int> TabPageOpenHandler;

	public void Awake()
	{
		tab.ToggleSelected += Tab_ToggleSelected;
	}
	public void Tab_ToggleSelected(int index,string id)
	{
		OpenPageAt (index);
	}
	public override void AddPageAt (int index,string id,string title,GameObject content)
	{
		if(title == null) {
			throw new System.ArgumentException("title");
		}
		if(content == null){
			throw new System.ArgumentException("content");
		}
		base.AddPageAt (index,id,title, content);
		tab.AddPageAt (index,id,title);
		page.AddPageAt (index,id,content);
		// The first page added is opened at once, so a panel with one page shows it.
		if(NumPages == 1) OpenPageAt (0);
	}

	public override void RemovePageAt (int index)
	{
		base.RemovePageAt (index);
		tab.RemovePageAt (index);
		page.RemovePageAt (index);
	}
	
	public override void OpenPageAt (int index,object data = null)
	{
		base.OpenPageAt (index, data);
		tab.OpenPageAt (index,data);
		page.OpenPageAt (index,data);

		// Raised after both the tabs and the pages have switched.
		if (TabPageOpenHandler != null)
			TabPageOpenHandler (index);
	}
	public void DrawLayout()
	{
		tab.DrawLayout();
	}
	/// <summary>
	/// 设置标题，通过id和标题
	/// </summary>
	/// <param name="id">Identifier.</param>
	/// <param name="title">Title.</param>
	public void setTitle(string id,string title)
	{
		GKPageView page = GetPageByID(id);
		page.title = title;
		TabButton tab = this.tab.GetTabById(id);
		tab.lblTitle.text = title;
	}
}
