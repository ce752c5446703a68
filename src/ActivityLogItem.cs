/*
 * List row for one past payment event: a localized time-range header over a grid of
 * ActivityLogSubItem rows, one per entry. SetData grows or shrinks the grid's children to match
 * the list, fills them by index name, repositions the grid and resizes the backgrounds. getHeight
 * derives the row height from the same count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

public class ActivityLogItem : ViewListItem
{
	public static string TypeName = "ActivityLogItem";

	public UILabel lblDesc;
	
	public UIGrid grid;
	
	public UISprite border;
	
	public UISprite bg;
	
	public ActivityLogSubItem item;
	
	public override string Type
	{
		get{ return TypeName; }
	}

	public override object Data
	{
		get{return data;}
		set
		{
			data = null;
			data = value;
			SetData(data as Activity_PaymentLogVO);
		}
	}
	
	public void SetData(Activity_PaymentLogVO vo)
	{
		lblDesc.text = I18n.T("event.tab.view.log.time", new Dictionary<string, object>(){{"start",vo.StartTime},{"end",vo.EndTime}});

		List<Activity_PaymentLogSubVO> list = vo.list;

		int childCount = grid.transform.childCount;
		int listCount = list.Count;
		
		// Children are named by index. Growing appends names from childCount upward; shrinking
		// destroys the highest names first, so 5 children and 3 entries removes "4" and then "3".
		int distCount = (listCount - childCount);
		if (distCount > 0)
		{
			for (int i = childCount; i < listCount; i++)
			{
				ActivityLogSubItem logSubItem = GameObject.Instantiate(item) as ActivityLogSubItem;
				logSubItem.name = i.ToString();
				grid.AddChild(logSubItem.transform);
			}
		}
		else if (distCount < 0)
		{
			for (int i = childCount-1 ; i >= listCount ;i--)
			{
				Transform rmItem = grid.transform.FindChild(i.ToString());
				grid.RemoveChild(rmItem);
				GameObject.Destroy(rmItem.gameObject);
			}
		}
		
		for (int i = 0; i < listCount; i++)
		{
			Transform temp = grid.transform.FindChild(i.ToString());
			ActivityLogSubItem rewardItem = temp.GetComponent<ActivityLogSubItem>();
			rewardItem.SetData(list[i]);
		}
		
		grid.Reposition();

		// The backgrounds grow with the entry count. For example, cellHeight 40 and 3 entries give
		// a bg of 200 and a border of 204.
		bg.height = 80 + (int)(grid.cellHeight * listCount);
		border.height = 84 +  (int)(grid.cellHeight * listCount);
	}
	
	public float getHeight(Activity_PaymentLogVO vo)
	{
		List<Activity_PaymentLogSubVO> list = vo.list;
		// Border height plus 10. For example, 84 + 40 × 3 + 10 = 214.
		return 84 + grid.cellHeight * list.Count + 10;
	}
	
}
