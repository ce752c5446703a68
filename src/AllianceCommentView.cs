/*
 * A paged list of alliance comments. GKListView pulls the row count from GetTotalNum and the rows
 * from ItemForRowAtIndexPath. While the server holds more comments than are loaded, a trailing
 * load-more row is added, and clicking it raises OnGetCommentListHandler with a page number. The
 * mediator pushes results into updateComment, which replaces the list when isFirstMsg is set and
 * appends to it otherwise. RefreshCommentList flags comments whose author was just blocked. Post,
 * delete and block actions leave as events for the mediator.
 */
using UnityEngine;
using System;
using WelveLia;
using System.Collections.Generic;
using System.Xml.Serialization;
using SELSAVIO.I18N;

[ContentID("alliance_comment_content")]
[SELSAVIO.MVC.Register(typeof(AllianceCommentViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AllianceCommentView : GKContent
{
	public GKListView listView;
	public AllianceCommentViewCell alianceCommentCell;
	public ListViewItemMore itemMoreTemplate;
	public GameObject empty;


	public int CommentTotal = 0;
	/// <summary>
	/// Comments per page; getPage divides by it.
	/// </summary>
	private const int Limit = 10;

	public const int LIMIT_CHARACTER = 150;

	public UILabel lblPostButton;
	public UIButton postButton;


	public event Action OnDelCommentHandler;
	public event Action<long[]> OnBlockUserHandler;
	public event Action<long, int, GameObject> OnGetCommentListHandler;
	public event Action<long, string> OnAddCommentHandler;

	private List<AllianceComment> CommentList = new List<AllianceComment>();
	public List<AllianceComment> Data { get { return this.CommentList; } }
	public long AllianceID;
	public bool isFirstMsg = true;

	private void Awake()
	{
		empty.gameObject.SetActive(false);
		listView.itemForRowAtIndexPath = this.ItemForRowAtIndexPath;
		listView.numOfRows = this.GetTotalNum;
	}

	public void initData(object data)
	{
		AllianceID = (long)data;
		window.head.lblTitle.text = I18n.T("alliance.comment");
		lblPostButton.text = I18n.T("alliance.comment.msg");
	}

	public void postMsg()
	{
		TopWindow.instance.Show("sendmessage_content", new GKView.SendMessageVO(I18n.T("alliance.comment.msg"), message =>
		{
			// An empty message returns false, so nothing is sent.
			if (message.Length <= 0)
				return false;
			// The list is cleared before posting; the mediator then sets isFirstMsg, so the next
			// result replaces the list instead of appending to it.
			this.CommentList.Clear();

			OnAddCommentHandler(AllianceID, message);
			return true;
		}, I18n.T("alliance.comment.characters"), string.Empty, string.Empty, LIMIT_CHARACTER));
	}

	public void OnDelComment()
	{
		if (OnDelCommentHandler != null)
		{
			OnDelCommentHandler();
		}
	}

	public void OnBlockUser(long[] data)
	{
		if (OnBlockUserHandler != null)
		{
			OnBlockUserHandler(data);
		}
	}

	IListItem ItemForRowAtIndexPath(GKListView listView, int index)
	{
		// Any index past the loaded comments yields the load-more row; GetTotalNum adds at most
		// one such row.
		if (index < CommentList.Count)
		{
			var cell = listView.DequeueReusableItem(AllianceCommentViewCell.TypeName);
			if (cell == null)
			{
				cell = listView.CreateNewItem(this.alianceCommentCell) as AllianceCommentViewCell;
			}
			cell.Data = CommentList[index];
			return cell;
		}
		else
		{
			// The template is shown only while a cell may be created from it, then hidden again.
			this.itemMoreTemplate.gameObject.SetActive(true);
			ListViewItemMore cell = listView.DequeueReusableItem(ListViewItemMore.TypeName) as ListViewItemMore;
			if (cell == null)
			{
				cell = listView.CreateNewItem(this.itemMoreTemplate) as ListViewItemMore;
				// The click handler is attached only when a cell is created, so reused cells are
				// not subscribed twice.
				cell.clickItemHandler += this.OnClickLoadMoreHandler;
			}
			cell.state = ListViewItemMore.State.Normal;
			this.itemMoreTemplate.gameObject.SetActive(false);
			return cell;
		}
	}

	private void OnClickLoadMoreHandler(object sender, ViewListItem.ItemEventArgs e)
	{
		if (CommentList.Count >= CommentTotal) { return; }
		if (this.OnGetCommentListHandler != null)
		{
			this.OnGetCommentListHandler(AllianceID, getPage(), ((ListViewItemMore)sender).gameObject);
			return;
		}
	}

	int GetTotalNum(GKListView listView)
	{
		// Row count cases: all loaded gives the loaded count; nothing loaded or a total of zero
		// gives 0 with no load-more row; otherwise one extra row. Total 25 with 10 loaded gives 11
		// rows.
		if (CommentTotal <= CommentList.Count)
		{
			return CommentList.Count;
		}
		else
		{
			if (CommentList.Count == 0 || CommentTotal == 0)
			{
				return 0;
			}
			else
			{
				return CommentList.Count + 1;
			}
		}

	}

	private int getPage()
	{
		// Page = ceil((total - loaded) / 10): total 25 with 10 loaded gives ceil(1.5) = 2.
		return Mathf.CeilToInt((CommentTotal - CommentList.Count) / (float)Limit);
	}

	private int getPage(int count)
	{
		return Mathf.CeilToInt((CommentTotal - count) / (float)Limit);
	}

	public void RefreshCommentList(GKServer.ApiAddOrDeleteBlackResponse response)
	{
		// Only alliance-channel responses for this alliance mark comments. An alliance block marks
		// every comment from that alliance, while a player block marks only that player's comments
		// with no from_allianceid. The toast uses the first match's name, and the list reloads in
		// every case.
		if (response.channel == (int)BLACK_LIST_CHANNEL.ALLIANCE && AllianceID == response.uid)
		{
			if (response.subchannel == (int)BLACK_LIST_SUBCHANNEL.ALLIANCE_ALL)
			{
				List<AllianceComment> _IsInBlackList = CommentList.FindAll(list => list.from_allianceid == response.blockid);
				foreach (var item in _IsInBlackList)
				{
					item.IsInBlackList = true;
				}
				if (_IsInBlackList.Count > 0)
					ToasterProxy.Instance.ShowToaster(string.Format(I18n.T("toaster.blacklist.lock"), "Alliance", _IsInBlackList[0].GetName()), "common_tanhao", 0);
			}
			if (response.subchannel == (int)BLACK_LIST_SUBCHANNEL.ALLIANCE_PLAYER)
			{
				List<AllianceComment> _IsInBlackList = CommentList.FindAll(list => (list.playerid == response.blockid && list.from_allianceid == 0));
				foreach (var item in _IsInBlackList)
				{
					item.IsInBlackList = true;
				}
				if (_IsInBlackList.Count > 0)
					ToasterProxy.Instance.ShowToaster(string.Format(I18n.T("toaster.blacklist.lock"), "Player", _IsInBlackList[0].GetName()), "common_tanhao",0);
			}
		}
		listView.ReloadData();
	}

	public void updateComment(List<AllianceComment> _list, int Total)
	{
		CommentTotal = Total;
		if (isFirstMsg)
		{
			// The first result adopts the passed list object itself as CommentList.
			CommentList = _list;
		}
		else
		{
			CommentList.AddRange(_list);
		}
		listView.ResetPosition();
		listView.ReloadData();

		if (CommentList.Count == 0)
			empty.SetActive(true);
		else
			empty.SetActive(false);
	}

	public void ClearCommentList()
	{
		CommentList.Clear();
		listView.ReloadData();
		// Resetting the flag makes the next result replace the list instead of appending to it.
		isFirstMsg = true;

	}
}
