/*
 * Handles network notifications by name. For socket errors it also branches on the error state and
 * on whether the game has finished initializing. Before initialization, failures are shown through
 * NetRTS.ShowLoadingAlert and end in quitting, restarting or contacting support. Once in game,
 * most transport failures show the screen indicator and reconnect the socket instead.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using System.Collections.Generic;
using UnityEngine;

public class NetRTSCommand : SimpleCommand
{
	public NetRTSCommand()
	{
	}

	public override void Execute(INotification notification)
	{
		switch (notification.Name)
		{
		case "netErrorNotification":
			// The as-cast gives null for any other notification type, and the handler would then
			// throw on noti.state.
			ExcuteNetError(notification as NetErrorNotication);
			break;
		case "server_maintance":
			ExcuteMaintance();
			break;
		case "forbid_login":
		{
			NetErrorNotication noti = notification as NetErrorNotication;
			// The ban end time from the notification is converted to local time and placed into
			// the localized message under "time".
			string format = I18n.T("common.ban.msg", new Dictionary<string, object>
			{
				{ "time", Utils.formatterTimestampToLocal(noti.forbid_time) }
			});
			NetRTS.ShowLoadingAlert(I18n.T("common.warning"), format, 2, I18n.T("common.quit.game"), delegate
			{
				Application.Quit();
			}, null, string.Empty);
			break;
		}
		}
	}

	private void ExcuteMaintance()
	{
		NetRTS.ShowLoadingAlert(I18n.T("common.warning"), I18n.T("common.svr.close"), 2, I18n.T("common.quit.game"), delegate
		{
			Application.Quit();
		}, null, string.Empty);
	}

	private void ExcuteNetError(NetErrorNotication noti)
	{
		switch (noti.state)
		{
		case GKWebSocketErrors.SERVER_ERROR:
		{
			// Only NOTICE and FORCE_UPGRADE are handled in either phase; any other level shows
			// nothing.
			WelveLia.ALERT_LEVEL alertLevel = (WelveLia.ALERT_LEVEL)noti.error.error_type;
			if (InGame)
			{
				// Hides the "alert" frame even when the level below shows nothing.
				GKFrameManager.Instance.Hide("alert");
				switch (alertLevel)
				{
				case WelveLia.ALERT_LEVEL.NOTICE:
					NetRTS.HandleSvrCode(noti.error.error_no, noti.error.errStr);
					break;
				case WelveLia.ALERT_LEVEL.FORCE_UPGRADE:
					GKAlert.Show(I18n.T("alert.warning.forceupgrade"), I18n.T("common.warning"), WelveLia.ALERT_LEVEL.CRASH, 2, I18n.T("common.upgrade"), delegate
					{
						Application.OpenURL(NetAPI.UPGRADE_SERVER);
					}, null, string.Empty, NGUIText.Alignment.Center);
					break;
				}
			}
			else
			{
				switch (alertLevel)
				{
				case WelveLia.ALERT_LEVEL.FORCE_UPGRADE:
					NetRTS.ShowLoadingAlert(I18n.T("common.warning"), I18n.T("alert.warning.forceupgrade"), 2, I18n.T("common.upgrade"), delegate
					{
						Application.OpenURL(NetAPI.UPGRADE_SERVER);
					}, null, string.Empty);
					break;
				case WelveLia.ALERT_LEVEL.NOTICE:
					NetRTS.HandleLoadingSvrCode(noti.error.error_no, noti.error.errStr);
					break;
				}
			}
			break;
		}
		case GKWebSocketErrors.INVALID_DATA:
		case GKWebSocketErrors.NON_SERVER_ERROR:
		case GKWebSocketErrors.DH_FAILED:
		case GKWebSocketErrors.TIMEOUT:
			if (!InGame)
			{
				// The confirm action, labelled contact, opens the Helpshift conversation. The
				// cancel action, labelled try again, hides the start-up error view and restarts.
				NetRTS.ShowLoadingAlert(I18n.T("common.warning"), I18n.T("net.error.connect"), 6, I18n.T("common.contact"), delegate
				{
					HelpshiftProxy.Instance.showConversation();
				}, delegate
				{
					SendNotification(new NetErrorNotication("hide_start_up_net_error"));
					NetRTS.RestartGame();
				}, I18n.T("common.try.again"));
			}
			else
			{
				// In game only the socket reconnects, behind the screen indicator.
				SocketProxy.Instance.ShowScreenIndicator(true);
				noti.socket.TryToReconnect();
			}
			break;
		case GKWebSocketErrors.SESSION_EXPIRED:
			if (InGame)
			{
				SocketProxy.Instance.ShowScreenIndicator(true);
				noti.socket.TryToReconnect();
			}
			break;
		case GKWebSocketErrors.DISCONNECTED:
			// Only shows the indicator; no reconnect is started here.
			SocketProxy.Instance.ShowScreenIndicator(true);
			break;
		case GKWebSocketErrors.FORBID_CONNECT:
			if (InGame && NetRTS.IsBanConnect(noti.socket))
			{
				SocketProxy.Instance.ShowScreenIndicator(true);
				// Opens a fresh game-server connection. Once it opens, broadcasts are hooked up
				// again and the game-server reconnect runs, and its callback resets the indicator
				// and clears pending indicators.
				GKNet.Instance.Open<Dictionary<string, string>>(NetAPI.GAME_SERVER, delegate(Dictionary<string, string> payload)
				{
					NetProxy.Instance.ReceiveServerBroadCast(NetAPI.GAME_SERVER);
					NetProxy.Instance.ReconnectGameServer(delegate
					{
						SocketProxy.Instance.ReStartScreenIndicator(0);
						NetIndicatorManager.Instance.Clear();
					});
				}
				);
			}
			break;
		case GKWebSocketErrors.DH_ERROR:
			if (!InGame)
			{
				NetRTS.ShowLoadingAlert(I18n.T("common.warning"), I18n.T("net.error.connect"), 6, I18n.T("common.contact"), delegate
				{
					HelpshiftProxy.Instance.showConversation();
				}, delegate
				{
					SendNotification(new NetErrorNotication("hide_start_up_net_error"));
					NetRTS.RestartGame();
				}, I18n.T("common.restart"));
			}
			else
			{
				// In game the indicator is reset with -1. The alert's confirm posts
				// "restart_game", the name RecoveryCommand.Execute answers with
				// NetRTS.RestartGame.
				SocketProxy.Instance.ReStartScreenIndicator(-1);
				GKAlert.Show(I18n.T("net.error.connect"), I18n.T("common.warning"), WelveLia.ALERT_LEVEL.CRASH, 2, I18n.T("common.restart"), delegate
				{
					SendNotification(new DefaultNotication("restart_game"));
				}, null, string.Empty, NGUIText.Alignment.Center);
			}
			break;
		case GKWebSocketErrors.SESSION_MISMATCH:
			if (InGame)
			{
				// Reconnects over the existing connection, unlike FORBID_CONNECT, which opens a
				// new one.
				NetProxy.Instance.ReconnectGameServer(delegate
				{
					SocketProxy.Instance.ReStartScreenIndicator(0);
					NetIndicatorManager.Instance.Clear();
				}
				);
			}
			else
			{
				// During loading a mismatch restarts at once, with no alert.
				NetRTS.RestartGame();
			}
			break;
		}
	}

	/// <summary>
	/// Mirrors Settings.InitDone, which NetRTS.RestartGame sets to false, so errors after a restart
	/// take the loading branches.
	/// </summary>
	private bool InGame
	{
		get
		{
			return Settings.InitDone;
		}
	}
}
