/*
 * List row for one ranking tier: a rank label over a grid of ActivityCommonRewardItem entries. The
 * entries are matched to the reward list by index name, created or destroyed to fit, and the
 * backgrounds are sized from the count. getHeight computes the row height from the same count.
 */
using UnityEngine;
using System;

using SELSAVIO;
using WelveLia;
using GKView;

public class ActivityRewardDisplayItem : ViewListItem
{
	public static string TypeName = "ActivityRewardDisplayItem";
	
	public UILabel lblRank;
	
	public UISprite border;
	
	public UISprite bg;
	
	public UIGrid grid;
	
	public ActivityCommonRewardItem item;
	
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
			SetData(data as Activity_PaymentRewardViewVO);
		}
	}
	
	public void SetData(Activity_PaymentRewardViewVO vo)
	{
		int[][] rewards = vo.rewards;
		int childCount = grid.transform.childCount;
		int listCount = rewards.Length;
		
		// The grid is resized as in the log row: new children are named from childCount upward,
		// and removal starts at the highest index.
		int distCount = (listCount - childCount);
		lblRank.text = vo.number;
		if (distCount > 0)
		{
			for (int i = childCount; i < listCount; i++)
			{
				ActivityCommonRewardItem logSubItem = GameObject.Instantiate(item) as ActivityCommonRewardItem;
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
			ActivityCommonRewardItem rewardItem = temp.GetComponent<ActivityCommonRewardItem>();
			// Entries longer than two values are read as [?, id, count], shorter ones as [id,
			// count]. So {5, 2001, 3} and {2001, 3} both show item 2001 as "x3".
			if (rewards[i].Length > 2)
			{
				rewardItem.SetData(rewards[i][1], rewards[i][2]);
			}
			else
			{
				rewardItem.SetData(rewards[i][0], rewards[i][1]);
			}
		}
		
		grid.Reposition();

		// For example, cellHeight 50 and 2 rewards give a bg of 180 and a border of 184.
		bg.height = 80 + (int)(grid.cellHeight * listCount);
		border.height = 84 +  (int)(grid.cellHeight * listCount);
	}
	
	public float getHeight(Activity_PaymentRewardViewVO vo)
	{
		int[][] rewards = vo.rewards;
		int listCount = rewards.Length;
		// Border height plus 10, so 2 rewards at cellHeight 50 give 194.
		return 84 + grid.cellHeight * listCount + 10;
	}
}
