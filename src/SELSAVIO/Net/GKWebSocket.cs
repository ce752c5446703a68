using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace SELSAVIO.Net
{
	/// <summary>
	/// One WebSocket connection to a server, one JSON object per text message. Requests carry a
	/// serial number (sn) that the reply repeats; a message without sn is a push for the
	/// subscribers of its cmd. The network work runs in background tasks; every event is handed to
	/// GKWebSocketManager, which delivers it on the main thread.
	/// </summary>
	public class GKWebSocket
	{
		public const double TIMEOUT_SECONDS = 20;
		public const double RECONNECT_DELAY_SECONDS = 2;

		public readonly string url;
		public Action<bool> OnOpenHandler;
		public Action<int> OnNetErrorHandler;
		public bool isReConnect;

		private class Pending
		{
			public Action<GKWebSocket, global::ServerPacket> callback;
			public DateTime deadline;
		}

		private class Subscriber
		{
			public Action<GKWebSocket, global::ServerPacket> callback;
			public int priority;
		}

		private ClientWebSocket socket;
		private Channel<string> outgoing;
		private readonly List<string> outbox = new List<string>();
		private readonly Dictionary<int, Pending> pending = new Dictionary<int, Pending>();
		private readonly Dictionary<int, List<Subscriber>> subscribers = new Dictionary<int, List<Subscriber>>();
		private int sn;
		private int generation;
		private bool connecting;
		private bool wanted;
		private bool everOpened;
		private DateTime reconnectAt = DateTime.MaxValue;

		public GKWebSocket(string url)
		{
			this.url = url;
		}

		public bool IsOpen
		{
			get { return socket != null && socket.State == WebSocketState.Open; }
		}

		/// <summary>
		/// True while the socket is open or meant to be (it was opened and not closed by the game).
		/// </summary>
		public bool IsWanted
		{
			get { return wanted; }
		}

		public void Open()
		{
			wanted = true;
			isReConnect = false;
			if (IsOpen)
			{
				GKWebSocketManager.Instance.Post(() => { if (OnOpenHandler != null) OnOpenHandler(true); });
			}
			else if (!connecting)
			{
				Connect();
			}
		}

		/// <summary>
		/// Makes the connection again after a short delay, also when it still looks open (a
		/// request timed out or the session ended). The new connection reports SESSION_MISMATCH.
		/// </summary>
		public void TryToReconnect()
		{
			wanted = true;
			isReConnect = true;
			if (!connecting && reconnectAt == DateTime.MaxValue)
			{
				reconnectAt = DateTime.UtcNow.AddSeconds(RECONNECT_DELAY_SECONDS);
			}
		}

		public void Send(int cmd, IDictionary<string, object> args, Action<GKWebSocket, global::ServerPacket> onReceive, string ver)
		{
			int id = ++sn;
			string json = JsonConvert.SerializeObject(new Dictionary<string, object> {
				{ "cmd", cmd }, { "sn", id }, { "args", args ?? new Dictionary<string, object>() }, { "ver", ver }
			});
			pending[id] = new Pending() { callback = onReceive, deadline = DateTime.UtcNow.AddSeconds(TIMEOUT_SECONDS) };
			if (IsOpen)
			{
				outgoing.Writer.TryWrite(json);
				return;
			}
			outbox.Add(json);
			if (everOpened)
			{
				TryToReconnect();
			}
			else if (!connecting)
			{
				wanted = true;
				Connect();
			}
		}

		/// <summary>
		/// Adds a handler for the pushes of cmd. With add false it replaces the handlers already
		/// there, so subscribing again after a reconnect does not deliver a push twice. Handlers
		/// run in ascending priority.
		/// </summary>
		public void Subscribe(int cmd, Action<GKWebSocket, global::ServerPacket> onPush, bool add, int priority)
		{
			List<Subscriber> list;
			if (!subscribers.TryGetValue(cmd, out list) || !add)
			{
				subscribers[cmd] = list = new List<Subscriber>();
			}
			list.Add(new Subscriber() { callback = onPush, priority = priority });
			list.Sort((a, b) => a.priority.CompareTo(b.priority));
		}

		/// <summary>
		/// Closes the connection for good: a normal close after what is queued has gone out, or
		/// at once with isAbort. Requests still waiting get no reply.
		/// </summary>
		public void Close(bool isAbort = false)
		{
			wanted = false;
			reconnectAt = DateTime.MaxValue;
			pending.Clear();
			outbox.Clear();
			Drop(!isAbort);
		}

		private void Drop(bool graceful)
		{
			generation++;
			connecting = false;
			if (outgoing != null)
			{
				outgoing.Writer.TryComplete();
				outgoing = null;
			}
			if (socket != null && !graceful)
			{
				socket.Abort();
			}
			socket = null;
		}

		private void Connect()
		{
			Drop(false);
			connecting = true;
			int gen = generation;
			ClientWebSocket client = new ClientWebSocket();
			Task.Run(async () =>
			{
				try
				{
					using (CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(TIMEOUT_SECONDS)))
					{
						await client.ConnectAsync(new Uri(url), cts.Token);
					}
					GKWebSocketManager.Instance.Post(() => Connected(gen, client));
				}
				catch (Exception)
				{
					GKWebSocketManager.Instance.Post(() => Connected(gen, null));
				}
			});
		}

		private void Connected(int gen, ClientWebSocket client)
		{
			if (gen != generation)
			{
				if (client != null) client.Abort();
				return;
			}
			connecting = false;
			if (client == null)
			{
				outbox.Clear();
				pending.Clear();
				Report(GKWebSocketErrors.NON_SERVER_ERROR);
				return;
			}
			socket = client;
			outgoing = Channel.CreateUnbounded<string>();
			Task.Run(() => SendLoop(client, outgoing.Reader));
			Task.Run(() => ReceiveLoop(client, gen));
			// Requests made while a first connection was on its way go out now; those made while a
			// lost connection was being remade belong to the old session and are dropped.
			bool reconnected = isReConnect && everOpened;
			if (!reconnected)
			{
				foreach (string json in outbox) outgoing.Writer.TryWrite(json);
			}
			else
			{
				pending.Clear();
			}
			outbox.Clear();
			everOpened = true;
			if (OnOpenHandler != null) OnOpenHandler(true);
			if (reconnected)
			{
				Report(GKWebSocketErrors.SESSION_MISMATCH);
			}
		}

		private static async Task SendLoop(ClientWebSocket client, ChannelReader<string> reader)
		{
			try
			{
				while (await reader.WaitToReadAsync())
				{
					string json;
					while (reader.TryRead(out json))
					{
						await client.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(json)), WebSocketMessageType.Text, true, CancellationToken.None);
					}
				}
				// The queue is finished when the socket is closed: close after what it held.
				if (client.State == WebSocketState.Open)
				{
					await client.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
				}
			}
			catch (Exception)
			{
				// The receive loop reports the broken connection.
			}
		}

		private async Task ReceiveLoop(ClientWebSocket client, int gen)
		{
			byte[] buffer = new byte[16384];
			System.IO.MemoryStream message = new System.IO.MemoryStream();
			GKWebSocketErrors reason = GKWebSocketErrors.DISCONNECTED;
			try
			{
				while (true)
				{
					WebSocketReceiveResult result = await client.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
					if (result.MessageType == WebSocketMessageType.Close)
					{
						if (!Enum.TryParse(client.CloseStatusDescription, out reason)) reason = GKWebSocketErrors.DISCONNECTED;
						break;
					}
					message.Write(buffer, 0, result.Count);
					if (result.EndOfMessage)
					{
						string text = Encoding.UTF8.GetString(message.ToArray());
						message.SetLength(0);
						GKWebSocketManager.Instance.Post(() => Received(gen, text));
					}
				}
			}
			catch (Exception)
			{
				reason = GKWebSocketErrors.DISCONNECTED;
			}
			client.Dispose();
			GKWebSocketManager.Instance.Post(() => Lost(gen, reason));
		}

		private void Received(int gen, string text)
		{
			if (gen != generation) return;
			global::ServerPacket packet;
			try
			{
				packet = global::ServerPacket.Parse(text);
			}
			catch (Exception)
			{
				Report(GKWebSocketErrors.INVALID_DATA);
				return;
			}
			Pending request;
			List<Subscriber> list;
			if (packet.sn != 0)
			{
				if (pending.TryGetValue(packet.sn, out request))
				{
					pending.Remove(packet.sn);
					if (request.callback != null) request.callback(this, packet);
				}
			}
			else if (subscribers.TryGetValue(packet.cmd, out list))
			{
				foreach (Subscriber s in list.ToArray()) s.callback(this, packet);
			}
		}

		private void Lost(int gen, GKWebSocketErrors reason)
		{
			if (gen != generation) return;
			Drop(false);
			pending.Clear();
			if (!wanted) return;
			Report(reason);
			// A plain drop is made good by connecting again; other reasons are left to the game.
			if (reason == GKWebSocketErrors.DISCONNECTED)
			{
				TryToReconnect();
			}
		}

		/// <summary>
		/// Called on the main thread every frame: expires requests and starts a due reconnect.
		/// </summary>
		public void Tick()
		{
			DateTime now = DateTime.UtcNow;
			if (reconnectAt <= now)
			{
				reconnectAt = DateTime.MaxValue;
				if (wanted && !connecting)
				{
					Connect();
				}
			}
			List<int> expired = null;
			foreach (KeyValuePair<int, Pending> p in pending)
			{
				if (p.Value.deadline <= now) (expired ?? (expired = new List<int>())).Add(p.Key);
			}
			if (expired != null)
			{
				foreach (int id in expired) pending.Remove(id);
				Report(GKWebSocketErrors.TIMEOUT);
			}
		}

		private void Report(GKWebSocketErrors error)
		{
			if (OnNetErrorHandler != null) OnNetErrorHandler((int)error);
		}
	}
}
