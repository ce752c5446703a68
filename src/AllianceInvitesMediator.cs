/*
 * Links the alliance invite view to the server proxies. OnRegister subscribes to the view's three
 * events. Search results go into the view's SetData, and a successful invite flags the listed
 * player and reloads the list.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using I18N = SELSAVIO.I18N.I18n;

public class AllianceInvitesMediator : GKContentMediator
{
	public new const string NAME = "AllianceInvitesMediator";

	public AllianceInvitesMediator(object viewComponent) : base(NAME, viewComponent)
	{

	}

	public override void OnRegister()
	{
		base.OnRegister();
		AllianceInvites.OnSearchHandler += OnSearchHandler;
		AllianceInvites.OnInvitePlayerHandler += OnInvitePlayerHandler;
        AllianceInvites.OnCheckPlayerInfoHandler += OnCheckPlayerInfoHandler;
	}

	public override void OnRemove()
	{
		base.OnRemove();
	}

	protected override void OnCreate(object data)
	{
		base.OnCreate(data);
		
		this.SetTitle(I18N.T("dialogs.allianceinvites.title"));
	}

	//invite
	void OnInvitePlayerHandler(int playerId)
	{

		AllianceProxy.Instance.InvitesPlayer (playerId, delegate {			
			// Runs after the server replies, so the view may already be gone; a player no longer
			// in the current list is left untouched.
			if(AllianceInvites != null)
			{
				 WelveLia.PlayerVO player =  AllianceInvites.playerList.Find(p=>p.id == playerId);
				if(player!=null)
				{
					player.haveInvite =true;
					AllianceInvites.listView.ReloadData ();
				}
			}
		});
	}

    void OnCheckPlayerInfoHandler(int playerId) {
        NetProxy.Instance.OnGetOtherPlayerInfo(playerId, null);
    }

	void OnSearchHandler (string playerName,int currentpage)
	{
		NetIndicatorManager.Instance.ShowIndicator(13103, new NetIndicatorVO()
		                                           {
			POS = INDICATOR_POS.LIST,
			Mask =true,
			trigger = AllianceInvites.listView.gameObject});

		AllianceProxy.Instance.SearchPlayer(playerName,currentpage, delegate(List<WelveLia.PlayerVO> players, int count) {

			if(AllianceInvites != null) {
				// The empty-result notice shows only for page 1; an empty later page still reaches
				// SetData.
				if (currentpage == 1 && count == 0) {
					GKAlert.Show(I18N.T("alert.notice.search.nothing"), I18N.T("common.notice"), WelveLia.ALERT_LEVEL.NOTICE, 2);
				}
				AllianceInvites.SetData(players,count);
			}});
	}

	public override IDictionary<string, Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
	{
		var dic = base.ListNotificationInterests();
		return dic;
	}

	private AllianceInvites AllianceInvites
	{
		get
		{
			// Null when the view component is not an AllianceInvites.
			return this.ViewComponent as AllianceInvites;
		}
	}
}
