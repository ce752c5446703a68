// Stand-in game server: one client WebSocket connection (line or game), with its send queue.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace GameServer
{
	public class Conn
	{
		public readonly Server Server;
		public readonly bool Line;
		/// <summary>The player logged in on this connection (game server, after 11000).</summary>
		public Player Player;
		/// <summary>The kingdom whose game server port this connection came in on (a visit to the second one does not take over the player's session).</summary>
		public int Kingdom = World.KINGDOM;
		readonly WebSocket ws;
		readonly Channel<string> outgoing = Channel.CreateUnbounded<string>();
		string closeReason;

		public Conn(Server server, WebSocket ws, bool line)
		{
			Server = server; this.ws = ws; Line = line;
		}

		public void Send(object packet)
		{
			outgoing.Writer.TryWrite(JsonConvert.SerializeObject(packet));
		}

		/// <summary>Closes after what is queued: with a reason, a close frame carrying it; without, the connection just drops.</summary>
		public void Close(string reason = null)
		{
			closeReason = reason;
			outgoing.Writer.TryComplete();
		}

		internal async Task Run()
		{
			Task sending = SendLoop();
			byte[] buffer = new byte[16384];
			MemoryStream message = new MemoryStream();
			try
			{
				while (ws.State == WebSocketState.Open)
				{
					WebSocketReceiveResult r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
					if (r.MessageType == WebSocketMessageType.Close)
					{
						await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
						break;
					}
					message.Write(buffer, 0, r.Count);
					if (!r.EndOfMessage) continue;
					string text = Encoding.UTF8.GetString(message.ToArray());
					message.SetLength(0);
					Server.Handle(this, text);
				}
			}
			catch (Exception e) when (e is WebSocketException || e is IOException || e is ObjectDisposedException || e is OperationCanceledException)
			{
			}
			outgoing.Writer.TryComplete();
			await sending;
		}

		async Task SendLoop()
		{
			try
			{
				await foreach (string text in outgoing.Reader.ReadAllAsync())
				{
					await ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, CancellationToken.None);
				}
				if (ws.State != WebSocketState.Open) return;
				if (closeReason != null) await ws.CloseOutputAsync(WebSocketCloseStatus.PolicyViolation, closeReason, CancellationToken.None);
				else ws.Abort();
			}
			catch (Exception e) when (e is WebSocketException || e is IOException || e is ObjectDisposedException)
			{
			}
		}
	}
}
