/*
 * Binds VIPView to the MVC framework: on creation it sets the title and reinitializes the view,
 * and it refreshes VIP progress or the VIP timer when the matching notifications arrive while the
 * view is active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;

public class VIPViewMediator : GKContentMediator
{
	public new const string NAME = "VIPViewMediator";

	public VIPViewMediator(object viewComponent) : base(NAME, viewComponent){}

	public override void OnRegister()
	{
		base.OnRegister();
	}

	public override void OnRemove()
	{
		base.OnRemove();
	}

	protected override void OnCreate(object data)
    {
        this.SetTitle(SELSAVIO.I18N.I18n.T("common.vip"));
		// Clearing first drops the old levels table and cancels the timer started by the previous
		// initData.
		this.VIPView.clearData();
        this.VIPView.initData();
    }
	
	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		return new Dictionary<string, Action<INotification>>()
		{
			{"player_status_change", this.UpdatePlayerStatus},
			{"vip_worker_update", this.UpdateVIPWorker},
        };
	}
	
    private void UpdatePlayerStatus(INotification obj)
    {
        if (this.VIPView != null && this.VIPView.gameObject.activeSelf)
        {
            this.VIPView.updateVIPConfig();
        }
    }
    
	private void UpdateVIPWorker(INotification obj)
	{
		if (this.VIPView != null && this.VIPView.gameObject.activeSelf)
        {
            this.VIPView.updateVIPWorker();
        }
	}
	
	public VIPView  VIPView
	{
		// as yields null when the view component is not a VIPView, which both handlers check.
		get { return ViewComponent as VIPView; }
    }
}
