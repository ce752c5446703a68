/*
 * Connects AllianceCommentView to the network and block-list proxies. On create it clears the view
 * and requests page 0 for the alliance id it was given. "alliance_comment_list" delivers pages to
 * updateComment, and "REFRESH_ALLIANCE_BLACK_LIST" flags blocked authors. Posting sets isFirstMsg
 * so the next result replaces the list; loading more clears it so results append. View events are
 * subscribed on register and unsubscribed on remove.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using UnityEngine;
using SELSAVIO.I18N;

public class AllianceCommentViewMediator : GKContentMediator
{
	public new const string NAME = "AlianceCommentViewMediator";

	public AllianceCommentViewMediator(object viewComponent) : base(NAME, viewComponent) { }

	public override void OnRegister()
	{
		base.OnRegister();

		view.OnDelCommentHandler += this.OnDelComment;
		view.OnBlockUserHandler += this.OnBlockUser;
		view.OnAddCommentHandler += this.OnAddComment;
		view.OnGetCommentListHandler += this.OnGetCommentList;
	}

	public override void OnRemove()
	{
		base.OnRemove();

		view.OnDelCommentHandler -= this.OnDelComment;
		view.OnBlockUserHandler -= this.OnBlockUser;
		view.OnAddCommentHandler -= this.OnAddComment;
		view.OnGetCommentListHandler -= this.OnGetCommentList;
	}

	protected override void OnCreate(object data)
	{
		view.ClearCommentList();
		view.initData(data);
		view.empty.SetActive(false);
		// The first load shows a masked list indicator and locks the post button while it runs.
		NetProxy.Instance.OnGetAllianceCommentList((long)data, 0, new NetIndicatorVO()
		{
			trigger = view.listView.gameObject,
			POS = INDICATOR_POS.LIST,
			mutexArray = new GameObject[] { view.postButton.gameObject },
			Mask = true
		});
	}

	private void OnDelComment()
	{
		
	}

	private void OnBlockUser(long[] data)
	{		
		BlockListProxy blockProxy = Facade.RetrieveProxy("BlockList") as BlockListProxy;
		// The block goes on the alliance channel under the current player's alliance from
		// PlayerProxy, not the view's AllianceID.
		blockProxy.OnAddBlackList(data[0], (int)BLACK_LIST_CHANNEL.ALLIANCE, (int)data[1], PlayerProxy.Instance.allianceID, null, null);

	}

	private void OnAddComment(long AllianceID, string message)
	{
		// Setting the flag before sending makes the next comment list replace the view's list; the
		// toast appears from the success callback.
		view.isFirstMsg = true;
		NetProxy.Instance.OnAddAllianceComment(AllianceID, message, () =>
		{
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.alliancecomment.send"),"common_tanhao",0);
		}, new NetIndicatorVO() { trigger = view.postButton.gameObject, POS = INDICATOR_POS.BUTTON });
	}

	private void OnGetCommentList(long Allianceid, int Page, GameObject obj)
	{
		view.empty.SetActive(false);

		// Clearing the flag makes the incoming page append; the clicked load-more row is locked
		// along with the post button.
		view.isFirstMsg = false;
		NetProxy.Instance.OnGetAllianceCommentList(Allianceid, Page, new NetIndicatorVO()
		{
			trigger = view.listView.gameObject,
			POS = INDICATOR_POS.LIST,
			mutexArray = new GameObject[] { view.postButton.gameObject, obj }
		});
	}

	private void UpdateCommentList(INotification noti)
	{
		AllianceCommentNotification _noti = noti as AllianceCommentNotification;
		view.updateComment(_noti.comment_list, _noti.commentTotal);
	}

	private void RefreshCommentList(INotification noti)
	{
		BlackListNotification _noti = noti as BlackListNotification;
		view.RefreshCommentList(_noti.BlackInfo);
	}

	public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
	{
		// Builds a fresh dictionary instead of extending the base class's interests.
		return new Dictionary<string, System.Action<INotification>>() { { "alliance_comment_list", UpdateCommentList }, { "REFRESH_ALLIANCE_BLACK_LIST", RefreshCommentList } };
	}

	public AllianceCommentView view { get { return (ViewComponent as AllianceCommentView); } }
}
