/*
 * Static helpers for server errors and restarts, called from NetRTSCommand and RecoveryCommand.
 * In-game codes reach GKAlert through HandleSvrCode. Loading-phase codes go through
 * ShowLoadingAlert, which posts a NetErrorNotication to the Facade instead. RestartGame tears down
 * networking, sound, coroutines and every Facade registration, and sets Settings.InitDone to
 * false, which switches NetRTSCommand back to its loading-phase handling.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.Net;
using UnityEngine;
using SELSAVIO.I18N;
using UnityEngine.SceneManagement;
using SELSAVIO.MVC;

public sealed class NetRTS
{
	private const int BAN_USER_MSG_ID = 10004;
	private const int SERVER_MANTAINCE = 10005;
	private const int CLEAR_USER_INFO = 20064;
	
	public NetRTS()
	{
	}
	
	/// <summary>
	/// Routes a server error code reported while in game. The codes of a banned user, server
	/// maintenance and a cleared user are the private constants above.
	/// </summary>
	public static void HandleSvrCode(int code, string reason)
	{
		switch (code)
		{
		case BAN_USER_MSG_ID:
			PlayerProxy.Instance.ShowSilence();
			break;
		case SERVER_MANTAINCE:
			// The reason text is shown as given, without translation.
			GKAlert.Show(reason, string.Empty, WelveLia.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
			break;
		case CLEAR_USER_INFO:
			GKAlert.Show(I18n.T("net.error.connect"), I18n.T("common.warning"), WelveLia.ALERT_LEVEL.CRASH, 2, I18n.T("common.try.again"), delegate
				{
					// The account info is reset only once the player confirms, just before the
					// restart.
					AccountProxy.ResetAccountInfo();
					RestartGame();
				}, null, string.Empty, NGUIText.Alignment.Center);
			break;
		default:
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("errorcode", code);
			// A reason that is a localization key is translated. Otherwise the generic message
			// shows the numeric code under "errorcode", and the reason text is dropped.
			string desc = ((!I18n.Contain(reason)) ? I18n.T("alert.server.error.message", param) : I18n.T(reason));
			GKAlert.Show(desc, string.Empty, WelveLia.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
			break;
		}
		}
	}
	
	/// <summary>
	/// This is the loading-phase version of HandleSvrCode. Every code except CLEAR_USER_INFO ends in quitting
	/// the app, so no other code can be retried from loading.
	/// </summary>
	public static void HandleLoadingSvrCode(int code, string reason)
	{
		if (code != CLEAR_USER_INFO)
		{
			ShowLoadingAlert(I18n.T("common.warning"), reason, 2, I18n.T("common.quit.game"), delegate
				{
					Application.Quit();
				}, null, string.Empty);
		}
		else
		{
			ShowLoadingAlert(I18n.T("common.warning"), I18n.T("net.error.connect"), 2, I18n.T("common.try.again"), delegate
				{
					AccountProxy.ResetAccountInfo();
					Facade.Instance.SendNotification(new NetErrorNotication("hide_start_up_net_error"));
					RestartGame();
				}, null, string.Empty);
		}
	}
	
	public static void ShowLoadingAlert(string title = "Alert", string desc = "", int flag = 2, string confirmLabel = "", System.Action confirmCallback = null, System.Action cancelCallback = null, string cancelLabel = "")
	{
		// Goes through the Facade rather than GKAlert, so whatever observes NetErrorNotication
		// during loading draws the alert.
		NetErrorNotication n = new NetErrorNotication(new AlertInfo(title, desc, flag, confirmLabel, confirmCallback, cancelCallback, cancelLabel), 0);
		Facade.Instance.SendNotification(n);
	}
	
	public static void RestartGame()
	{
		// LoadScene in single mode completes on a later frame, so the teardown below still runs in
		// the current frame first.
		SceneManager.LoadScene("Loading");
		Settings.InitDone = false;
		GKNet.Instance.CloseAll();
		SoundManager.Instance.StopAllSound();
		Object.Destroy(SoundManager.Instance.gameObject);
		VersionSystem.Instance.Clear();
		Object.Destroy(CoroutineSystem.Instance.gameObject);
		Facade.Instance.RemoveAllMediator();
		Facade.Instance.RemoveAllCommand();
		Facade.Instance.RemoveAllProxy();
	}
	
	public static bool IsBanConnect(GKWebSocket socket)
	{
		// Returns false for every socket, so NetRTSCommand's in-game FORBID_CONNECT reconnect
		// branch is never entered.
		return false;
	}
}
