/*
 * Wraps GKWebSocketManager sockets, addressed by URL, with typed JSON callbacks. Open attaches
 * open and error handlers and then opens the socket. Send sorts each reply into an error, a notice
 * or a payload, and Reveive subscribes to pushed messages for a command. Failures are broadcast
 * through the MVC facade as NetErrorNotication rather than thrown. The other methods pass closing,
 * status and pause handling to the manager.
 */
using System;

namespace SELSAVIO.Net
{
	public class GKNet
	{
		/// <summary>
		/// 连接到服务器 连接成功触发callback
		/// </summary>
		public void Open<T>(string urlWithPort, Action<T> callBack)
		{
            GKWebSocket webSocket = GKWebSocketManager.Instance.GetSocket(urlWithPort);
            // If the manager returns no socket, nothing is opened and callBack is never called.
            if (webSocket != null)
            {
                webSocket.OnOpenHandler = (ok) =>
                {
                    // On a reconnect the original callBack is not repeated; a RE_CONNECT
                    // notification is broadcast instead.
                    if (webSocket.isReConnect)
                    {
                        SELSAVIO.MVC.Facade.Instance.SendNotification(new NetErrorNotication(webSocket, GKWebSocketErrors.RE_CONNECT, null));
                    }
                    else
                    {
                        callBack(JsonFx.Json.JsonReader.Deserialize<T>("{\"ok\":\"success\"}"));
                    }
                };
                webSocket.OnNetErrorHandler = (errorType) =>
                {
                    // The handler's error value is cast straight to GKWebSocketErrors, so its
                    // numbers must match that enum.
                    SELSAVIO.MVC.Facade.Instance.SendNotification(new NetErrorNotication(webSocket, (GKWebSocketErrors)errorType, null));
                };
                webSocket.Open();
            }
		}
        /// <summary>
        /// 发送消息
        /// </summary>
		public void Send<T>(string url, int cmd, System.Collections.Generic.IDictionary<string, object> args, Action<T> onReceive, Action<ServerPacket.Error> OnError = null)
		{
            GKWebSocketManager.Instance.GetSocket(url).Send(cmd, args, (socket, packet) =>
            {
                // The indicator for this command is hidden on every reply, before any branch runs.
                NetIndicatorManager.Instance.HideIndicator(packet.cmd);
                
                if ((packet.errorResponse))
                {
                    //SocketReceiveError
                    if (OnError != null)
                    {
                        OnError(packet.error);
                        // With an OnError handler the caller sees the error first, and the global
                        // broadcast is skipped only for NOTICE-level errors; without a handler
                        // every error is broadcast.
                        if ((WelveLia.ALERT_LEVEL)packet.error.error_type != WelveLia.ALERT_LEVEL.NOTICE)
                        {
                            SELSAVIO.MVC.Facade.Instance.SendNotification(new NetErrorNotication(socket, GKWebSocketErrors.SOCKET_RECEIVE_ERROR, packet.error));
                        }
                    }
                    else
                    {
                        SELSAVIO.MVC.Facade.Instance.SendNotification(new NetErrorNotication(socket, GKWebSocketErrors.SOCKET_RECEIVE_ERROR, packet.error));
                    }
                }
                else if (packet.noticeResponse)
                {
                    // Notices go to the toaster, so onReceive runs only for replies that are
                    // neither errors nor notices; args must be a Dictionary<string, object> or the
                    // cast throws.
                    ToasterProxy.Instance.ParseToaster(packet.notice.id, (System.Collections.Generic.Dictionary<string, object>)packet.notice.args);
                }
                else
                {
                    // The payload is turned back into text with ToString and parsed again into T.
                    onReceive(JsonFx.Json.JsonReader.Deserialize<T>(packet.payload.ToString()));
                }
            }, GKVersion.GAME_VERSION);
		}
		
		/// <summary>
		/// 接受所有某侦听编号的广播
		/// </summary>
		public void Reveive<T>(string url, int cmd, Action<T> onReceive)
		{
            GKWebSocketManager.Instance.GetSocket(url).Subscribe(cmd, (socket, packet) =>
            {
                // Payload is checked before the error flag, so a packet carrying both is delivered
                // as data and no error is broadcast.
                if (packet.payload != null)
                {
                    onReceive(JsonFx.Json.JsonReader.Deserialize<T>(packet.payload.ToString()));
                }
                else if (packet.errorResponse)
                {
                    SELSAVIO.MVC.Facade.Instance.SendNotification(new NetErrorNotication(socket, GKWebSocketErrors.SOCKET_RECEIVE_ERROR, packet.error));
                }
            }, false, -1000);
		}
		
		/// <summary>
		/// 断开GKWebsocket链接
		/// </summary>
		public void Close(string url, bool isAbort = false)
		{
			GKWebSocketManager.Instance.Close(url, isAbort);
		}
	
        /// <summary>
        /// 为关闭前发送的最后一条通信留出发送机会,5秒后自动断开网络连接
        /// </summary>
        public void DelayClose(string url, Action callback = null)
        {
            // 5 Sec.
            SimpleTimerInvokeProxy.Instance.AddTimerTask(5, () =>
            {
                // After the delay the socket may already be gone, so it is aborted only if the
                // manager still knows the URL; callback runs either way.
                if (GKWebSocketManager.Instance.IsExist(url))
                {
                    this.Close(url, true);
                }
                if (callback != null)
                {
                    callback();
                }
            });
        }

		/// <summary>
		/// 断开所有链接
		/// </summary>
		public void CloseAll()
		{
			GKWebSocketManager.Instance.CloseAll();
		}
		
		/// <summary>
		/// Sockets the running.
		/// </summary>
		/// <returns><c>true</c> if this instance socket running ; otherwise, <c>false</c>.</returns>
		public Boolean SocketRunning()
		{
			return GKWebSocketManager.Instance.SocketRunning();
		}
		
		/// <summary>
		/// App前后台状态切换
		/// </summary>
		public void AppRestore(bool isPause)
		{
			GKWebSocketManager.Instance.SwitchAppStage(isPause);
		}
		//---------------------------------------------
		protected static volatile GKNet m_instance;
		protected static readonly object m_staticSyncRoot = new object();
		public static GKNet Instance
		{
			get
			{
				if (m_instance == null)
				{
					lock (m_staticSyncRoot)
					{
						if (m_instance == null)
						{
							m_instance = new GKNet();
						}
					}
				}
				return m_instance;
			}
		}
	}
}
