/*
 * Routes UI notifications to parts of a GKScreen view component: HUD messages, broadcasts, a cloud
 * effect with a sound, a transfer icon, and a full-screen mask with a network indicator.
 * ListNotificationInterests maps each notification name to a private handler, and each handler
 * casts the payload to the notification type it expects. The screen-indicator handlers share a
 * counter so that counted show and hide requests nest. The mask goes up on a counted show and
 * comes down only when the count returns to zero, while uncounted requests act only when no
 * counted request is pending.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using UnityEngine;
using System;

public class GKScreenMediator : Mediator
{
	public new const string NAME = "GKScreenMediator";

	/// <summary>
	/// Handle returned by ShowCloud so that HideCloud can stop the sound; null when nothing is
	/// playing.
	/// </summary>
	private SoundManager.Sound sound;

	/// <summary>
	/// Number of pending counted show requests. Hide clamps it at zero, and RestartScreenIndicator
	/// overwrites it.
	/// </summary>
	private int screenIndicatorCount = 0;

	public GKScreenMediator (object viewComponent) : base(GKScreenMediator.NAME, viewComponent)
	{
	}

	public override void OnRegister ()
	{
	
	}

	public override void OnRemove ()
	{
	
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		return new Dictionary<string, Action<INotification>> () {
			{"ShowHudNotication", ShowHUD},
			{"show_cloud", ShowCloud},
			{"hide_cloud", HideCloud},
			{"show_screen_indicator",ShowScreenIndicator},
			{"hide_screen_indicator",HIdeScreenIndicator},
			{"restart_screen_indicator",(INotification arg)=>{RestartScreenIndicator(arg);}},
			{TransferIconNotification.SHOW_TRANSFER_ICON,ShowTransferIcon},
			{TransferIconNotification.HIDE_TRANSFER_ICON,HIdeTransferIcon},
			{ "ShowBroadcastNotication",ShowBroadCast}
			
			
		};

	}

	private void ShowBroadCast(INotification noti){
		GKScreen.broadCast.Show((noti as ShowBroadcastNotication).broadCast);
	}

	private void ShowCloud(INotification obj){
		sound = SoundManager.Instance.PlaySound("sfx_switch","switch",0,true);
	}

	private void HideCloud(INotification obj)
	{
		GKScreen.cloud.Hide();
		
		// Guards against a hide with no matching show. Clearing the handle after stopping makes
		// repeated hides do nothing.
		if (sound != null)
		{
			SoundManager.Instance.StopSound(sound);
			sound = null;
		}
	}

	private void ShowHUD(INotification obj)
	{
		GKScreen.hud.Add((obj as HUDNotification).Message, Color.red,0.3f);
	}

	private void ShowScreenIndicator(INotification obj)
	{
		ScreenIndicatorNotification noti = (ScreenIndicatorNotification)obj;
		// A counted show increments the count before the visibility check, so nested shows are
		// still counted even though only the first one activates the mask.
		if(noti.isCount){
			screenIndicatorCount++;

			
			if(screenIndicatorCount <= 0){
				return ;
			}
		}else{
			// An uncounted show is ignored while any counted request is still pending.
			if(screenIndicatorCount != 0){
				return ;
			}
		}
		// The mask is already visible, so the indicator is not shown a second time.
		if(GKScreen.screenMask.gameObject.activeSelf){
			return ;
		}
		GKScreen.screenMask.gameObject.SetActive(true);
		NetIndicatorManager.Instance.ShowIndicator("FULL_SCREEN",new NetIndicatorVO(){trigger = GKScreen.screenMask,POS = INDICATOR_POS.SCREEN,Mask = true,delay = 0f});
	}

	private void HIdeScreenIndicator(INotification obj)
	{
		ScreenIndicatorNotification noti = (ScreenIndicatorNotification)obj;
		// Example: two counted shows bring the count to 2. One counted hide leaves 1 and returns;
		// the second brings it to 0 and hides the mask.
		if(noti.isCount){
			screenIndicatorCount--;
			if(screenIndicatorCount < 0){
				screenIndicatorCount = 0;
			}
			if(screenIndicatorCount > 0){
				return ;
			}
		}else{
			if(screenIndicatorCount != 0){
				return ;
			}
		}
		if(!GKScreen.screenMask.gameObject.activeSelf){
			return ;
		}
		GKScreen.screenMask.gameObject.SetActive(false);
		NetIndicatorManager.Instance.HideIndicator("FULL_SCREEN");
	}

	/// <summary>
	/// Acts only while the mask is visible. It loads the counter from the payload's Count and hides
	/// both the mask and the indicator, so later counted hides decrement from that value.
	/// </summary>
	private void RestartScreenIndicator(INotification obj){
		ScreenIndicatorNotification noti = obj as ScreenIndicatorNotification;
		if(!GKScreen.screenMask.gameObject.activeSelf){
			return ;
		}
		screenIndicatorCount = noti.Count;
		GKScreen.screenMask.gameObject.SetActive(false);
		NetIndicatorManager.Instance.HideIndicator("FULL_SCREEN");
	}

	private void ShowTransferIcon(INotification obj)
	{
		TransferIconNotification noti = obj as TransferIconNotification;
		GKScreen.transfer.Show(noti.tips);
	}

	private void HIdeTransferIcon(INotification obj)
	{
		GKScreen.transfer.Hide();
	}

	public GKScreen GKScreen
	{
		get
		{
			return ViewComponent as GKScreen;
		}
	}
}
