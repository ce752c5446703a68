/*
 * Connects the alliance dialog view to the alliance, player, chat and network proxies. OnRegister
 * wires the dialog's button events to handlers, and each handler either opens a sub-content in the
 * dialog window, shows a send-message popup with a validating callback, or starts a server request
 * whose callback seeds proxy data and refreshes the dialog. OnCreate reads the open parameters,
 * draws the cached alliance for some entry points, and redraws once the server returns fresh
 * alliance info. The notifications returned by ListNotificationInterests keep the open dialog in
 * step with server pushes: notice, description, feed messages and red flags. They also close the
 * dialog when the local player leaves or is kicked.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using WelveLia;
using GKServer;
using GKView;
using UnityEngine;

public class AllianceDialogMediator : GKContentMediator
{
	/// <summary>
	/// Hides the base class constant with `new`, and is the mediator name handed to the base
	/// constructor.
	/// </summary>
	public new const string NAME = @"AllianceDialogMediator";
	/// <summary>
	/// Set in OnCreate from the "id" parameter and used only to request that alliance's info from
	/// the server.
	/// </summary>
	private long allianceID;

	public AllianceDialogMediator(object viewComponent) : base(NAME, viewComponent)
	{
	}
	
	public override void OnRegister()
	{
		base.OnRegister();
		AllianceDialog.OnSendMessageHandler += OnSendMessageHandler;
		AllianceDialog.OnMassMessageHandler += OnMassMessageHandler;
		AllianceDialog.OnAllianceGiftHandler += OnAllianceGiftHandler;
		AllianceDialog.OnEditNoticeHandler += OnEditNoticeHandler;
		AllianceDialog.OnAllianceBattlesHandler += OnAllianceBattlesHandler;
		AllianceDialog.OnAllianceStoreHander += OnAllianceStoreHander;
		AllianceDialog.OnAllianceHelpHandler += OnAllianceHelpHandler;
		AllianceDialog.OnAllianceTerritoryHandler += OnAllianceTerritoryHandler;
		AllianceDialog.OnAllianceSettingsHandler += OnAllianceSettingsHandler;
		AllianceDialog.OnAllianceSendInvitesHandler += OnAllianceSendInvitesHandler;
		AllianceDialog.OnAllianceMessageBlockHandler += OnAllianceMessageBlockHandler;
		AllianceDialog.OnAllianceViewRankHandler += OnAllianceViewRankHandler;
		AllianceDialog.OnAllianceDisbandQuitHandler += OnAllianceDisbandQuitHandler;
		AllianceDialog.OnAllianceEditDescHandler += OnAllianceEditDescHandler;
		AllianceDialog.OnAllianceCommentsHandler += OnAllianceCommentsHandler;
		AllianceDialog.OnAllianceMembersHandler += OnAllianceMembersHandler;
		AllianceDialog.OnAllianceJoinHandler += OnAllianceJoinHandler;
		AllianceDialog.OnOpenMarketHandler += OnOpenMarketHandler;
		AllianceDialog.OnOpenReinforceHandler += OnOpenReinforceHandler;
		AllianceDialog.OnGetDynamicMsgListHandler += OnGetDynamicMsgListHandler;
		AllianceDialog.OnUpdateDynamicNumberHandler += OnUpdateDynamicNumberHandler;

        // Asks for page 0 of chat list type 5 as soon as the mediator registers, with no loading
        // indicator. Type 5 is the same type the feed view passes when it asks for more entries.
        NetProxy.Instance.OnGetChatList(5, 0, null);
	}

	/// <summary>
	/// Detaches the handlers that OnRegister attached, so a removed mediator stops reacting to
	/// dialog buttons.
	/// </summary>
	public override void OnRemove()
	{
		base.OnRemove();
		AllianceDialog.OnSendMessageHandler -= OnSendMessageHandler;
		AllianceDialog.OnAllianceGiftHandler -= OnAllianceGiftHandler;
		AllianceDialog.OnEditNoticeHandler -= OnEditNoticeHandler;
		AllianceDialog.OnAllianceBattlesHandler -= OnAllianceBattlesHandler;
		AllianceDialog.OnAllianceStoreHander -= OnAllianceStoreHander;
		AllianceDialog.OnAllianceHelpHandler -= OnAllianceHelpHandler;
		AllianceDialog.OnAllianceTerritoryHandler -= OnAllianceTerritoryHandler;
		AllianceDialog.OnAllianceSettingsHandler -= OnAllianceSettingsHandler;
		AllianceDialog.OnAllianceSendInvitesHandler -= OnAllianceSendInvitesHandler;
		AllianceDialog.OnAllianceMessageBlockHandler -= OnAllianceMessageBlockHandler;
		AllianceDialog.OnAllianceViewRankHandler -= OnAllianceViewRankHandler;
		AllianceDialog.OnAllianceDisbandQuitHandler -= OnAllianceDisbandQuitHandler;
		AllianceDialog.OnAllianceEditDescHandler -= OnAllianceEditDescHandler;
		AllianceDialog.OnAllianceCommentsHandler -= OnAllianceCommentsHandler;
		AllianceDialog.OnAllianceMembersHandler -= OnAllianceMembersHandler;
		AllianceDialog.OnOpenMarketHandler -= OnOpenMarketHandler;
		AllianceDialog.OnOpenReinforceHandler -= OnOpenReinforceHandler;
		AllianceDialog.OnGetDynamicMsgListHandler -= OnGetDynamicMsgListHandler;
		AllianceDialog.OnUpdateDynamicNumberHandler -= OnUpdateDynamicNumberHandler;
	}

	protected override void OnCreate(object data)
	{
		base.OnCreate(data);
		SetTitle(I18n.T("common.alliance"));
		AllianceDialog.hideButtons();
		// The open data must be a Dictionary with "id" and "from" keys. Any other type makes
		// `_Params` null and the indexer throws, and a missing key throws KeyNotFoundException.
		var _Params = data as Dictionary<string, object>;
		allianceID = Convert.ToInt64(_Params["id"]);
		var _From = Convert.ToInt32(_Params["from"]);
		// Entry points 1 and 2 draw the locally cached alliance at once, so the dialog has content
		// before the server answers. Any other value leaves it empty until the reply arrives.
		if (_From == 1 || _From == 2)
		{
			AllianceDialog.OnCreate(AllianceProxy.Instance.alliance, _From);
		}

		NetProxy.Instance.OnGetAllianceInfo(allianceID, alliance =>
		{
			// The reply can arrive after the dialog has closed, so the redraw happens only while
			// the view, its window and frame still exist and the frame still holds this window id.
			if (AllianceDialog != null && AllianceDialog.window != null && AllianceDialog.window.frame != null && AllianceDialog.window.frame.HasWindow(AllianceDialog.window.id))
			{
				AllianceDialog.OnCreate(alliance, _From);
			}
		});
		// "isUI" is optional and counts as false when absent.
		var _IsUI = false;
		if (_Params.ContainsKey("isUI"))
		{
			_IsUI = Convert.ToBoolean(_Params["isUI"]);
		}
		// The join tutorial is considered only on the first open that comes from the UI. It is
		// sent after the leader-position request completes, and only when the proxy then reports
		// that the player is not a leader.
		if (AllianceProxy.Instance.IsFirstOpen == true && _IsUI)
		{
			NetProxy.Instance.OnGetAllianceLeaderPos(() =>
				{
				if (AllianceProxy.Instance.isLeader == false)
				{
					startFTE();
				}
			});
		}
	}

	private void startFTE()
	{
		this.SendNotification(new DefaultNotication("start_join_alliance_fte"));
	}

	private void OnUpdateDynamicNumberHandler(int count)
	{
		// Stores the feed count in PlayerPrefs; UpdateDynamic compares this stored value with the
		// dialog's message total.
		PlayerPrefs.SetInt("alliance_dynamic_number", count);
	}

	private void OnAllianceGiftHandler()
	{
		AllianceDialog.window.ShowContent("alliance_gift_content", null);
	}

	private void OnEditNoticeHandler()
	{
		// The callback returns false to reject an empty notice after showing an alert. Otherwise
		// it submits the notice through AllianceProxy and returns true. The value 125 appears both
		// in the hint text and as the last constructor argument.
		var _SendMessageVO = new SendMessageVO(I18n.T("alliance.editnotice.title"), delegate(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				GKAlert.Show(I18n.T("alliance.notice.empty"));
				return false;
			}

			AllianceProxy.Instance.EditNotice(value);
			return true;
		}, I18n.T("common.characterlimit", new Dictionary<string, object>() { {"num", 125} }), string.Empty, I18n.T("common.send"), 125);
		TopWindow.instance.Show("sendmessage_content", _SendMessageVO);
	}

	private void OnAllianceEditDescHandler(string desc)
	{
		// An empty description is never sent: the dialog text is restored and an alert is shown. A
		// non-empty one goes to ChangeAllianceDesc, whose callback shows a server notice and also
		// restores the dialog text.
		if (string.IsNullOrEmpty(desc))
		{
			AllianceDialog.RestoreAllianceDesc();
			GKAlert.Show(I18n.T("alliance.desc.empty"));
		}
		else
		{
			AllianceProxy.Instance.ChangeAllianceDesc(desc, delegate() {
				GKAlert.Show(I18n.T("alert.notice.server.21011"));
				AllianceDialog.RestoreAllianceDesc();
			});
		}
	}

	private void OnAllianceMessageBlockHandler()
	{
		AllianceDialog.window.ShowContent("alliance_block_list", AllianceDialog.allianceVO.Id);
	}

	private void OnAllianceViewRankHandler()
	{
		AllianceDialog.window.ShowContent("alliance_rank_preview", null);
	}

	private void OnAllianceDisbandQuitHandler()
	{
		AllianceProxy.Instance.QuitAlliance();
	}

	private void OnAllianceCommentsHandler()
	{
		if(AllianceDialog.allianceVO != null)
		{
			AllianceDialog.window.ShowContent("alliance_comment_content", AllianceDialog.allianceVO.Id);
			// Opening the comments also updates the read-comment count in AllianceTipProxy.
			AllianceTipProxy.Instance.UpdateReadCommmentCount();
		}
	}
	private void OnAllianceMembersHandler()
	{
		if (AllianceDialog.allianceVO != null)
		{
			// The members content takes {allianceId, mode}. This handler passes mode 0, the market
			// handler passes 1 and the reinforce handler passes 2, each under the same content
			// key.
			AllianceDialog.window.ShowContent("alliancemembersview_content", new object[]{AllianceDialog.allianceVO.Id, 0});
		}
	}

	/// <summary>
	/// Proxy and player config are seeded before the visibility check, so they are updated even
	/// when the dialog is gone or inactive. OnAllianceJoinHandler hides the window before sending
	/// this request. The toasters and the chat-list refresh at the end run only while the dialog
	/// object is active.
	/// </summary>
	private void callBackAllianceJoin(AllianceJoinResponseVO allianceJoinResponseVO)
	{
		if (allianceJoinResponseVO.alliance != null)
		{
			AllianceProxy.Instance.SeedAllianceVO(allianceJoinResponseVO.alliance);
		}

		if (allianceJoinResponseVO.player_config != null)
		{
			PlayerProxy.Instance.SeedConfig(allianceJoinResponseVO.player_config);
		}

		if (AllianceDialog == null || !AllianceDialog.gameObject.activeSelf)
		{
			return;
		}

		if (allianceJoinResponseVO.need_check == 1)//申请已经发送
		{
			// A pending application refreshes the applied list first and only then updates the
			// join button, so the button reads the new list.
			NetProxy.Instance.OnGetPlayerAllianceAppliedList(delegate()
			{
				AllianceDialog.setJoinButton();
			});
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.application.send.successfully"));

		}
		else//申请被接受
		{
			Utils.PressAllianceButton(false);
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.joined.alliance"));
		}

		//刷新近期资讯
		NetProxy.Instance.OnGetChatList(5, 0, null);
	}

	/// <summary>
	/// AppliedDictionary maps alliance ids as strings to application ids. The entry whose value
	/// matches the cancelled application is removed, and the loop stops right after Remove so it
	/// does not continue enumerating a dictionary that was just changed.
	/// </summary>
	private void callBackCancelAllianceApply(CancelAllianceAppliedResponseVO cancelAllianceAppliedResponseVO)
	{
		if (cancelAllianceAppliedResponseVO.player_apply != null)
		{
			foreach (var item in AllianceProxy.Instance.AppliedDictionary)
			{
				if (item.Value == cancelAllianceAppliedResponseVO.player_apply.id)
				{
					AllianceProxy.Instance.AppliedDictionary.Remove(item.Key);
					break;
				}
			}
		}
		if (AllianceDialog == null || !AllianceDialog.gameObject.activeSelf)
		{
			return;
		}
		// Reached only while the dialog is active, so the join button reflects the removed
		// application.
		AllianceDialog.setJoinButton();
	}

	private void OnAllianceSettingsHandler()
	{
		AllianceDialog.window.ShowContent("alliance_settings", AllianceProxy.Instance.alliance);
	}

	private void OnAllianceSendInvitesHandler()
	{
		AllianceDialog.window.ShowContent("alliance_invites", null);
	}

	private void OnSendMessageHandler()
	{
		if (AllianceDialog.allianceVO != null)
		{
			// The popup title names the alliance leader, and the message is sent to the leader's
			// id.
			var _Params = new Dictionary<string, object>() {{ "playername", AllianceDialog.allianceVO.leaderName }};
			var _SendMessageVO = new SendMessageVO(I18n.T("common.sendmessage", _Params), delegate(string message)
			{
				// Whitespace-only input is rejected by returning false; otherwise the message is
				// sent and true is returned.
				if(!string.IsNullOrEmpty(message.Trim()))
				{
					MessageProxy.Instance.SendMessage(AllianceDialog.allianceVO.leaderId, message, true);
					return true;
				}
				return false;
			}, string.Empty, string.Empty, string.Empty, 0);
			TopWindow.instance.Show("sendmessage_content", _SendMessageVO);
		}
	}

	private void OnMassMessageHandler()
	{
		if (AllianceDialog.allianceVO != null)
		{
			var _Params = new Dictionary<string, object>() { { "playername", I18n.T("common.toall") } };
			var _SendMessageVO = new SendMessageVO(I18n.T("common.sendmessage", _Params), delegate(string message)
			{
				if (!string.IsNullOrEmpty(message.Trim()))
				{
					// The fixed prefix becomes part of the text sent to every member.
					AllianceProxy.Instance.SendMessageToAll("{#&vip&#}" + message);
					return true;
				}
				return false;
			}, string.Empty, string.Empty, string.Empty, 0);
			TopWindow.instance.Show("sendmessage_content", _SendMessageVO);
		}
	}

	private void OnAllianceJoinHandler()
	{
		if (AllianceDialog.allianceVO != null)
		{
			if (AllianceDialog.isAppliedAlliance)//表示当前已经申请该联盟
			{
				// Indexing throws KeyNotFoundException if the flag says applied but the dictionary
				// has no entry for this alliance id.
				long _AllianceApplyId = AllianceProxy.Instance.AppliedDictionary[AllianceDialog.allianceVO.Id.ToString()];
				NetProxy.Instance.OnCancelAllianceApplied(_AllianceApplyId, callBackCancelAllianceApply);
			}
			else//没有申请该联盟
			{
				// The dialog window is hidden before the join request, so callBackAllianceJoin
				// often finds the dialog inactive.
				GKFrameManager.Instance.Hide(AllianceDialog.window.id);
				NetProxy.Instance.OnJoinAlliance(AllianceDialog.allianceVO.Id, callBackAllianceJoin);
			}
		}
	}

	private void OnAllianceBattlesHandler()
	{
		AllianceDialog.window.ShowContent("alliancewarview_content", 1);
	}

	private void OnAllianceStoreHander()
	{
		AllianceDialog.window.ShowContent("alliance_store_content", null);
	}

	private void OnAllianceHelpHandler()
	{
		// Clears the help icon flag before the help content is shown.
		AllianceHelpProxy.Instance.ShowIco = false;
		AllianceDialog.window.ShowContent("alliance_help_content", null);
	}

	private void OnAllianceTerritoryHandler()
	{
		ToasterProxy.Instance.ShowToaster(I18n.T("common.comingsoon"));
	}

	private void OnOpenMarketHandler()
	{
		AllianceDialog.window.ShowContent("alliancemembersview_content", new object[]{PlayerProxy.Instance.allianceID, 1});
	}

	private void OnOpenReinforceHandler()
	{
		AllianceDialog.window.ShowContent("alliancemembersview_content", new object[] {PlayerProxy.Instance.allianceID, 2});
	}

	/// <summary>
	/// Maps each notification name to a handler on top of the base class interests. Add throws if
	/// the base already registered one of these names. The rally names share two handlers.
	/// </summary>
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		IDictionary<string, Action<INotification>> notifications = base.ListNotificationInterests();

		notifications.Add("change_alliance_notice", ChangeNotice);
		notifications.Add("exitAllianceNotication", QuitAlliance);
		notifications.Add("kicked_from_alliance", KickAlliance);
		notifications.Add("AllianceDescNotification", ChangeDesc);
		notifications.Add("rally_attackNotification", updateRally);
		notifications.Add("rally_defendNotification", updateRally);
		notifications.Add("rally_attack_startNotification", updateRallyStatus);
		notifications.Add("rally_defend_startNotification", updateRallyStatus);
		notifications.Add("rally_attack_cancelNotification", updateRallyStatus);
		notifications.Add("rally_defend_cancelNotification", updateRallyStatus);

		notifications.Add("ADD_ALLIANCE_DYNAMIC", AddDynamic);
		notifications.Add("UPDATE_ALLIANCE_DYNAMIC", UpdateDynamic);

		notifications.Add("update_alliance_comment", UpadteComment);//联盟评论
		notifications.Add("update_alliance_info", UpdateAlliance);//联盟信息更新
		notifications.Add("update_alliance_member", UpdateAllianceMember);//在线玩家状态更新
		notifications.Add("update_alliance_gift", UpdateAllianceGift);//联盟礼物信息
		notifications.Add("update_notice_tip", UpdateNoticeTip);//公告提示
		return notifications;
	}

	//游戏通知小红点
	private void UpdateNoticeTip(INotification obj)
	{
		// Lets the dialog recompute its red-dot markers.
		AllianceDialog.SetRedFlags();
	}
	//联盟礼物数据
	private void UpdateAllianceGift(INotification obj)
	{
	}
	//联盟成员数据
	private void UpdateAllianceMember(INotification obj)
	{
	}

	//联盟评论
	private void UpadteComment(INotification obj)
	{
	}
	//联盟信息
	private void UpdateAlliance(INotification obj)
	{	
		// Redraws from the proxy's cached alliance, using entry point 2.
		AllianceDialog.OnCreate(AllianceProxy.Instance.alliance, 2);
	}

	private void updateRally(INotification noti)
	{
	}

	private void updateRallyStatus(INotification noti)
	{
	}

	private void ChangeNotice(INotification noti)
	{
		// The `as` cast yields null for a notification of another type, so the next line would
		// throw.
		var tmp = noti as AllianceNoticeNotification;
		AllianceDialog.UpdateNotice(tmp.notice);
	}

	private void ChangeDesc(INotification obj)
	{
		var changeDesc = obj as AllianceDescNotification;
		AllianceDialog.UpdateDesc(changeDesc.desc);
	}

	private void QuitAlliance(INotification obj)
	{
		var exitAllianceNotification = obj as ExitAllianceNotication;
		// Reacts only when the leaving player is the local player. Other members leaving do not
		// close the dialog.
		if (PlayerProxy.Instance.playerId == exitAllianceNotification.playerId)
		{
			GKFrameManager.Instance.Hide(AllianceDialog.window.id);
			ToasterProxy.Instance.ShowToaster(I18n.T("toaster.quitalliance.ok"));
		}
	}

	private void KickAlliance(INotification obj)
	{
		// Hides by the literal id "alliance_dialog" rather than through the view's window id.
		GKFrameManager.Instance.Hide("alliance_dialog");

		ToasterProxy.Instance.ShowToaster(I18n.T("toaster.kickalliance.ok"));
	}

	void OnGetDynamicMsgListHandler(int type, int page, GameObject obj)
	{
        // Forwards a paging request for the feed, attaching a masked loading indicator to the
        // tapped object.
        NetProxy.Instance.OnGetChatList(type, page, new NetIndicatorVO() { trigger = obj , Mask = true});
	}

	void AddDynamic(INotification noti)
	{
		ChatNotification n = noti as ChatNotification;
		// Adds a single chat entry; UpdateDynamic below passes a whole list and its total.
		AllianceDialog.UpdateDynamic(n.vo);

	}
	void UpdateDynamic(INotification noti)
	{
		ChatNotification n = noti as ChatNotification;
		AllianceDialog.UpdateDynamic(n.chatList, n.maxCount);
		// If the count stored by OnUpdateDynamicNumberHandler is below the dialog's message total,
		// a non-empty notice is shown again. For example, a stored 3 and a total of 5 re-show the
		// notice, while a stored 5 and a total of 5 do not.
		if (PlayerPrefs.GetInt("alliance_dynamic_number") < AllianceDialog.msgTotal)
		{
			if (AllianceDialog.allianceVO != null && AllianceDialog.allianceVO.notice != string.Empty)
			{
				AllianceDialog.UpdateNotice(AllianceDialog.allianceVO.notice);
			}
		}
	}
	/// <summary>
	/// Returns null when the view component is not an AllianceDialog.
	/// </summary>
	public AllianceDialog AllianceDialog
	{
		get
		{
			return ViewComponent as AllianceDialog;
		}
	}
}
