using System;

/// <summary>
/// What the get-and-use item window offers: the item ids, what the item is used on (a worker,
/// map coordinates, ...), the title, and what happens after use. A customHideWindowHandler keeps
/// the window open after use.
/// </summary>
public class GetAndUseItemData
{
	public int[] ids;
	public object obj;
	public string title;
	public Action callback;
	public Action error;
	public Func<bool> customHideWindowHandler;
	public bool showWarning;
	public bool batchUse;

	public GetAndUseItemData(int[] ids, object obj = null, string title = "", Action callback = null, Action error = null, Func<bool> customHideWindowHandler = null, bool showWarning = true, bool batchUse = false)
	{
		this.ids = ids;
		this.obj = obj;
		this.title = title;
		this.callback = callback;
		this.error = error;
		this.customHideWindowHandler = customHideWindowHandler;
		this.showWarning = showWarning;
		this.batchUse = batchUse;
	}
}
