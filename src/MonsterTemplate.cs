/*
 * Shows a monster message as a header row followed by one row per entry. Each entry gets either a
 * full MonsterListItem or, when hasDisappear is set, a NoMonsterListItem. GetItems and GetHeight
 * apply the same test, so each row's height matches the item type chosen for it.
 */
using System.Collections.Generic;
using SELSAVIO.I18N;
using WelveLia;
using GKView;
using UnityEngine;

public class MonsterTemplate : BaseMessageContentTemplate {
	public GKListView listView;
	public MessageHeadItem headItemTemplate;
	public MonsterListItem itemTemplate;
	public NoMonsterListItem noMonsterTemplate;

	private List<MessageContentVO> contents;

	public void Awake () {
		this.listView.itemForRowAtIndexPath = this.GetItems;
		this.listView.numOfRows = this.GetTotal;
		this.listView.heightForRowAtIndexPath = this.GetHeight;
	}

	public override void Show (MessageSummaryVO message)
	{
		base.Show(message);

		this.SetTitle(I18n.T("dialogs.message.monster.title"));
		this.contents = message.contentList;
		if ( null != this.contents && this.contents.Count == 0) {
		}
		this.listView.ReloadData();
	}
	
	private IListItem GetItems (GKListView listView, int index)
	{	
		IListItem item = null;
		if (index == 0) {
			item = listView.DequeueReusableItem(MessageHeadItem.TypeName) as MessageHeadItem;
			if (null == item) {
				item = listView.CreateNewItem(headItemTemplate) as MessageHeadItem;
			}
			(item as MessageHeadItem).SetData (this.message.headbg);
		} else {
			// Row i maps to contents[i - 1] because row 0 is the header.
			MonsterContent cont = contents[index - 1] as MonsterContent;
			if (cont.hasDisappear) {
				item = listView.DequeueReusableItem(NoMonsterListItem.TypeName) as NoMonsterListItem;
				if (null == item) {
					item = listView.CreateNewItem(noMonsterTemplate) as NoMonsterListItem;
				}
				(item as NoMonsterListItem).SetData (cont);
			} else {
				item = listView.DequeueReusableItem(MonsterListItem.TypeName) as MonsterListItem;
				if (null == item) {
					item = listView.CreateNewItem(itemTemplate) as MonsterListItem;
				}
				(item as MonsterListItem).SetData (cont);
			}
		}
		return item;
	}

	private int GetTotal (GKListView listView)
	{
		// The header is always counted: a null list gives 1 row, and 4 entries give 5.
		if (this.contents == null)
			return 1;
		else
			return this.contents.Count + 1;
	}
	
	private float GetHeight (GKListView listView, int index)
	{
		if (index == 0) {
			return MessageHeadItem.height;
		} else {
			// Example: two present monsters and one that has disappeared give rows of 830, 830 and
			// 200 under the header.
			MonsterContent cont = contents[index - 1] as MonsterContent;
			if (cont.hasDisappear) {
				return 200f;
			} else {
				return 830f;
			}
		}
	}

}
