/*
 * Connects AllianceMembersView to the server and other screens. OnCreate reads an alliance id and
 * a mode, prepares and titles the view, and then requests the member list. Replies, the
 * update_notice_tip notification and the view's change event all end in the same refetch, whose
 * result reaches initData only while the view is active. View events for the market and
 * reinforcement are forwarded to AllianceProxy.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKServer;
using System;

public class AllianceMembersViewMediator : GKContentMediator
{
	public const string NAME = "AllianceMembersViewMediator";
	
	private long allianceID = 0;
	private int type;

	public AllianceMembersViewMediator(object viewComponent) : base(NAME, viewComponent)
	{

	}

	public override void OnRegister ()
	{
		base.OnRegister ();	
		// AllianceMembersView here is the property casting ViewComponent, not the type.
		AllianceMembersView.OnChangeMemberHandle += OnChangeMemberHandle;
		AllianceMembersView.OnOpenMarketHandle += OnRequestCheckMarket;
		AllianceMembersView.OnOpenReinforceHandle += OnOpenReinforce;
		
	}

	public override void OnRemove ()
	{
		base.OnRemove ();
		AllianceMembersView.OnChangeMemberHandle -= OnChangeMemberHandle;
		AllianceMembersView.OnOpenMarketHandle -= OnRequestCheckMarket;
		AllianceMembersView.OnOpenReinforceHandle -= OnOpenReinforce;
	}

	protected override void OnCreate (object data)
	{
		// data must be an object array holding the alliance id then the mode; both support modes
		// also expand every section.
		object[] tmpData = (object[]) data;
		allianceID = Convert.ToInt64(tmpData[0]);
		type = Convert.ToInt32(tmpData[1]);

		AllianceMembersView.clearData();
		AllianceMembersView.initUI(type);

		if(type == AllianceMembersView.TYPE_MEMBER)
		{
			SetTitle(SELSAVIO.I18N.I18n.T("alliance.members"));
		}
		if(type == AllianceMembersView.TYPE_RES_SUPPORT)
		{
			SetTitle(SELSAVIO.I18N.I18n.T("common.resourcehelp"));
			AllianceMembersView.expandTitle();
		}
		if(type == AllianceMembersView.TYPE_TROOP_SUPPORT)
		{
			SetTitle(SELSAVIO.I18N.I18n.T("common.reinforce"));
			AllianceMembersView.expandTitle();
		}

		NetProxy.Instance.OnGetAllianceMemberList(allianceID, allianceMemberCallBack);
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>()
		{
			{
				"update_notice_tip",
				UpdateNoticeTip
			}
		};
	}

	public void UpdateNoticeTip(INotification noti)
	{
		NetProxy.Instance.OnGetAllianceMemberList(allianceID, allianceMemberCallBack);
	}

	public AllianceMembersView AllianceMembersView
	{
		get
		{
			return ViewComponent as AllianceMembersView;
		}
	}
	
	private void allianceMemberCallBack(AllianceMemberResponseVO allianceMemberResponseVO)
	{
		if (this.AllianceMembersView == null || !this.AllianceMembersView.gameObject.activeSelf)
		{
			return;
		}

		if(allianceMemberResponseVO.list != null)
		{
			AllianceMembersView.initData(allianceMemberResponseVO.list);
		}
	}
	
	/// <summary>
	/// The market reply may arrive after the view closed, so it is shown only if still active.
	/// </summary>
	private void OnRequestCheckMarket(int playerID, string name)
	{
		AllianceProxy.Instance.OpenMarket(playerID, name, true, delegate(MarketHelpInfo arr) {
			if (this.AllianceMembersView == null || !this.AllianceMembersView.gameObject.activeSelf)
			{
				return;
			}
			this.AllianceMembersView.window.ShowContent("market_content", arr);
		});
	}
	
	private void OnOpenReinforce(int playerID)
	{
		AllianceProxy.Instance.ReinforcePlayer(playerID);
	}
	
	private void OnChangeMemberHandle()
	{

		if (this.AllianceMembersView == null || !this.AllianceMembersView.gameObject.activeSelf)
		{
			return;
		}

		NetProxy.Instance.OnGetAllianceMemberList(allianceID, allianceMemberCallBack);
	}
}
