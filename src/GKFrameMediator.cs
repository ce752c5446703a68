/*
 * Connects GKFrame to the MVC notification system. It subscribes to the frame's events when
 * registered, unsubscribes when removed, and re-sends those events as notifications. It also turns
 * incoming show, hide, chrome-depth and back-key notifications into calls on the frame.
 */
using UnityEngine;
using System.Collections;
using SELSAVIO.MVC;
using System.Collections.Generic;
using System;

public class GKFrameMediator : Mediator {
	public new const string NAME = "GKFrameMediator";

	public GKFrameMediator(object viewComponent) : base(NAME, viewComponent)
	{
    }

	public override void OnRegister ()
	{
	    GKFrame.updateWindowDepthHandler += updateWindowDepthHandler;
        GKFrame.onCloseWindowHandler += onCloseWindowHandler;
        GKFrame.OnGKWindowTransitionComplete += OnGKWindowTransitionComplete;
	}

	public override void OnRemove ()
	{
        GKFrame.updateWindowDepthHandler -= updateWindowDepthHandler;
        GKFrame.onCloseWindowHandler -= onCloseWindowHandler;
        GKFrame.OnGKWindowTransitionComplete -= OnGKWindowTransitionComplete;
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		// Each key is the name of a notification this mediator handles, mapped to the handler that
		// receives it.
		return new Dictionary<string, Action<INotification>>()
        {
            { "ShowFrameNotication", ShowWindow },
            { "HideFrameNotication", HideWindow},
            { "update_chrome_depth_Notification", UpdateChromeDepth},
            {"android_key_back",OnBack}
        };
	}

    private void OnBack(INotification obj)
    {
        // A result of 3 means no window used the back key, so the notification's own action runs
        // instead; the notification must be a BackButtonNotication, or the cast throws.
        if (GKFrame.OnBack() == 3)
        {
            BackButtonNotication backNotification = (BackButtonNotication)obj;
            if (backNotification.action != null)
            {
                backNotification.action();
            }
        }
    }

    private void ShowWindow(INotification obj)
    {
        ShowFrameNotication command = obj as ShowFrameNotication;
        // OpenWindow returns the existing window for a known id, and GKWindow.Show ignores the
        // call while that window is already shown.
        GKFrame.OpenWindow(command.ID, command.StyleID).Show(command.ContentId, command.Data);
    }

    private void HideWindow(INotification obj)
    {
        HideFrameNotication command = obj as HideFrameNotication;
        GKFrame.CloseWindow(command.ID);
    }

    private void UpdateChromeDepth(INotification obj)
    {
        GKFrame.UpdateChrome();
    }

    private void onCloseWindowHandler(string id)
    {
        SendNotification(new CloseWindowNotication(id));
    }

    void OnGKWindowTransitionComplete(object sender, EventArgs e)
	{
		SendNotification(new DefaultNotication("gkWindowTranstionComplete"));
	}

    void updateWindowDepthHandler()
    {
        SendNotification(new DefaultNotication("update_window_depth_Notification"));
    }

    /// <summary>
    /// Casts the view component to GKFrame on every access; the result is null if the component is
    /// of another type.
    /// </summary>
    GKFrame GKFrame
	{
		get
		{
			return ViewComponent as GKFrame;
		}
	}

}
