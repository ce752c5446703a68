using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;

namespace SELSAVIO.Net
{
	/// <summary>
	/// Keeps one GKWebSocket per URL and brings their events onto the main thread: background
	/// tasks queue them, and a hidden object's Update runs them in the player loop.
	/// </summary>
	public class GKWebSocketManager
	{
		private static GKWebSocketManager instance;
		private readonly Dictionary<string, GKWebSocket> sockets = new Dictionary<string, GKWebSocket>();
		private readonly ConcurrentQueue<Action> events = new ConcurrentQueue<Action>();
		private GKWebSocketDispatcher dispatcher;

		public static GKWebSocketManager Instance
		{
			get { return instance ?? (instance = new GKWebSocketManager()); }
		}

		/// <summary>
		/// The socket for url, made on first use; null when url is not a ws:// or wss:// address.
		/// </summary>
		public GKWebSocket GetSocket(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "ws" && uri.Scheme != "wss"))
			{
				return null;
			}
			if (dispatcher == null)
			{
				GameObject go = new GameObject("GKWebSocketManager");
				go.hideFlags = HideFlags.HideInHierarchy;
				dispatcher = go.AddComponent<GKWebSocketDispatcher>();
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
			GKWebSocket socket;
			if (!sockets.TryGetValue(url, out socket))
			{
				sockets[url] = socket = new GKWebSocket(url);
			}
			return socket;
		}

		public bool IsExist(string url)
		{
			return url != null && sockets.ContainsKey(url);
		}

		public void Close(string url, bool isAbort = false)
		{
			GKWebSocket socket;
			if (url != null && sockets.TryGetValue(url, out socket))
			{
				sockets.Remove(url);
				socket.Close(isAbort);
			}
		}

		public void CloseAll()
		{
			foreach (string url in new List<string>(sockets.Keys)) Close(url);
		}

		public void CloseOthers(string url)
		{
			foreach (string other in new List<string>(sockets.Keys))
			{
				if (other != url) Close(other);
			}
		}

		/// <summary>
		/// True when there is a socket and every socket is open.
		/// </summary>
		public bool SocketRunning()
		{
			if (sockets.Count == 0) return false;
			foreach (GKWebSocket socket in sockets.Values)
			{
				if (!socket.IsOpen) return false;
			}
			return true;
		}

		/// <summary>
		/// Called with false when the app goes to the background and true when it comes back;
		/// on return, sockets lost meanwhile connect again.
		/// </summary>
		public void SwitchAppStage(bool isRestore)
		{
			if (!isRestore) return;
			foreach (GKWebSocket socket in sockets.Values)
			{
				if (socket.IsWanted && !socket.IsOpen) socket.TryToReconnect();
			}
		}

		/// <summary>
		/// Queues work for the main thread; safe from any thread.
		/// </summary>
		public void Post(Action action)
		{
			events.Enqueue(action);
		}

		/// <summary>
		/// Runs the queued events, then lets each socket expire requests and reconnect.
		/// </summary>
		public void Update()
		{
			Action action;
			while (events.TryDequeue(out action))
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			foreach (GKWebSocket socket in new List<GKWebSocket>(sockets.Values)) socket.Tick();
		}
	}
}
