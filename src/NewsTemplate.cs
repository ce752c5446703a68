/*
 * Shows a news message as a single NewsListItem whose height and reward state feed back into this
 * template. Show routes entries through SetBody, which replaces contents with a one-element list
 * each time. Item events update itemHeight or the reward status and then reload the list.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using WelveLia;
using GKView;
using UnityEngine;

public class NewsTemplate : BaseMessageContentTemplate {
	public GKListView listView;
	public NewsListItem newsItemTemplate;

	public event Action<int> onCollectRewardHandler;
	public event Action<MessageContentVO> onLinkHandler;

	private List<MessageContentVO> contents;

	private int itemHeight = 500;
	
	public void Awake () {
		this.listView.itemForRowAtIndexPath = this.GetItem;
		this.listView.numOfRows = this.GetTotal;
		this.listView.heightForRowAtIndexPath = this.GetHeight;
	}

	public override void Show (MessageSummaryVO message)
	{
		base.Show(message);
		
		this.contents = message.contentList;
		
		// Each SetBody call discards the previous list, so with several entries only the last
		// remains; with none, contents stays as message.contentList.
		foreach (var item in this.contents) {
			this.SetBody(item as NewsContent);
		}
	}
	
	private IListItem GetItem(GKListView listView, int index)
	{
		var item = listView.DequeueReusableItem(NewsListItem.TypeName) as NewsListItem;
		if (item == null) {
			item = listView.CreateNewItem(this.newsItemTemplate) as NewsListItem;
			item.OnHeightChange += OnHeightChange;
			item.OnCollectHandler += OnCollectHandler;
			// Subscriptions are made only for a newly created item, so a reused item does not add
			// duplicate handlers.
			item.OnClickHandler += OnClickHandler;
		}
		item.SetData(contents[index] as NewsContent);
		return item; 
	}

	private void OnClickHandler(string url)
	{
		// Only links beginning with "http" are opened, which covers both http and https.
		if (url.StartsWith("http")) {
			Application.OpenURL(url);
		}
	}

	private void OnCollectHandler(NewsContent content)
	{
		// The first callback applies the status it is given; the second records
		// Settings.ServerTime instead.
		MessageProxy.Instance.CollectReward(content, status => {
			UpdateStatus(content, status);
		}, () => {
			UpdateStatus(content, Settings.ServerTime);
		});
	}

	private void UpdateStatus(NewsContent content, int status)
	{
		MessageProxy.Instance.UpdateMessageRewardStatus(content.id, content.category, content.type, status);
		if (this.listView != null) {
			// contents[0] is the single entry SetBody left in place, so its reward_time is what
			// the reloaded item shows.
			this.contents[0].reward_time = status;
			this.listView.ReloadData();
		}
	}

	private void OnHeightChange(int height)
	{
		// The item reports its own height; GetHeight adds 150, so a reported 620 gives a row of
		// 770, and the initial 500 gives 650.
		this.itemHeight = height;
		this.listView.ReloadData();
	}
	
	private int GetTotal (GKListView listView)
	{
		return this.contents.Count;
	}
	
	private float GetHeight (GKListView listView, int index)
	{
		return itemHeight + 150;
	}

	private void SetBody(NewsContent content)
	{
		//body已经抽成listitem了。现在是插件式机构了
		this.contents = new List<MessageContentVO>();
		this.contents.Add(content);

		this.listView.ReloadData();
	}

	private void OnLink()
	{
		if (onLinkHandler != null) {
			onLinkHandler(this.contents[0]);
		}
	}

	private void OnCollect()
	{
		var dynamicRewardId = (this.contents[0] as NewsContent).RewardId;

		if (onCollectRewardHandler != null) {
			onCollectRewardHandler(dynamicRewardId);
		}
	}

}
