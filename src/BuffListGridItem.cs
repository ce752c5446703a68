/*
 * A grid row of buff cells, indexed by combined type so that progress updates can find a cell.
 * Adding creates each cell through the item store, indexes it, parents it to the grid and
 * repositions the grid. Clearing empties the index before the base removes the cells, and
 * destroying the row clears it the same way.
 */
using SELSAVIO;
using System;
using System.Collections.Generic;

public class BuffListGridItem : ListGridItem
{
	public static string TypeName = "BuffListGridItem";
	public override string Type { get { return TypeName; } }
	
	private Dictionary<int, BuffItem> buffItems = new Dictionary<int, BuffItem>();
	
	public override void addItemIntoGrid(List<WelveLiaVO> list)
	{
		lock (buffItems)
		{
			int count = list.Count;
			for (int i = 0; i < count; i++)
			{
				BuffItem buffItem = ItemProxy.Instance.setBuffItem(this.transform, item, list[i]);
				// Dictionary.Add throws on a duplicate key, so a row cannot hold two cells with
				// the same combined type.
				buffItems.Add(buffItem.Id, buffItem);
				uigrid.AddChild(buffItem.transform);
			}
			uigrid.Reposition();
		}
	}
	
	public override void removeGridItems()
	{
		lock (buffItems)
		{
			buffItems.Clear();
			base.removeGridItems();
		}
	}
	
	public BuffItem getBuffItem(int mixType)
	{
		lock (buffItems)
		{
			if (buffItems.ContainsKey(mixType))
			{
				return buffItems[mixType];
			}
			return null;
		}
	}
	
	public void OnDestroy()
	{
		removeGridItems();
	}
}
