/*
 * Mediator for the tutorial view. It picks the gold amount to show from player state and the game
 * config, and turns join or create clicks into dialog switches.
 */
using UnityEngine;
using System.Collections;
using SELSAVIO;
using WelveLia;
using System;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using System.Collections.Generic;

public class AllianceTutorialViewMediator : GKContentMediator 
{
	
	public const string NAME = "AllianceTutorialViewMediator";
	
	public AllianceTutorialViewMediator(object viewComponent) : base(NAME, viewComponent)
	{
		
	}

	public override void OnRegister()
	{
		base.OnRegister ();
		view.OnJoinHandler += View_OnJoinHandler;
		view.OnCreateHandler += View_OnCreateHandler;
	}

	private void View_OnCreateHandler()
	{
		// Create hides the tutorial before showing the create dialog, while join shows its dialog
		// first and then hides the tutorial.
		GKFrameManager.Instance.Hide ("alliance_tutorial_dialog");
		GKFrameManager.Instance.Show ("create_alliance_dialog", "create_alliance", null, "popbigwindow");
	}

	private void View_OnJoinHandler ()
	{
		GKFrameManager.Instance.Show ("joinallianceview_dialog","joinallianceview_content" , null, "popbigwindow");
		GKFrameManager.Instance.Hide ("alliance_tutorial_dialog");
	}

	public override void OnRemove ()
	{
		base.OnRemove ();
	}

	protected override void OnCreate (object data)
	{
		base.OnCreate (data);

		// Gold is hidden if the player already has the JOIN_ALLIANCE first attribute. Otherwise
		// config key 101004 supplies the amount, converted to int, and 200 is used when the key is
		// absent.
		Dictionary<int,string> gamconfig = GDSManager.Instance.gameconfigGDS;
		if (PlayerProxy.Instance.IsExistFirstAttr(FIRST_ATTR.JOIN_ALLIANCE)) 
		{
			view.HideGold();
		}
		else if(gamconfig.ContainsKey(101004))
		{
			view.InitUI(Convert.ToInt32(gamconfig[101004]));
		}
		else
		{
			view.InitUI(200);
		}

		view.lblTitle.text = I18n.T("common.joinalliance");
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		// Returns a new empty map and does not call the base method, so this mediator maps no
		// notifications to handlers.
		Dictionary<string, Action<INotification>> dic = new Dictionary <string, Action<INotification>>();
		return dic;
	}
	
	public AllianceTutorialView view
	{
		get
		{
			return ViewComponent as AllianceTutorialView;
		}
	}
}
