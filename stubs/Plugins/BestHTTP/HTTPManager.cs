// Stand-in for BestHTTP's HTTPManager heartbeat: subscribers are called every frame with the time since the last frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IHeartbeat
{
	void OnHeartbeatUpdate(TimeSpan dif);
}

namespace BestHTTP
{
	/// <summary>
	/// Only the heartbeat list is imitated; none of the library's request sending or connection
	/// handling exists here.
	/// </summary>
	public static class HTTPManager
	{
		public static readonly HeartbeatManager Heartbeats = new HeartbeatManager();
	}

	public sealed class HeartbeatManager
	{
		readonly List<IHeartbeat> heartbeats = new List<IHeartbeat>();
		HeartbeatRunner runner;

		public void Subscribe(IHeartbeat heartbeat)
		{
			if (runner == null)
			{
				var go = new GameObject("HTTP Update Delegator") { hideFlags = HideFlags.HideInHierarchy };
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<HeartbeatRunner>();
			}
			if (!heartbeats.Contains(heartbeat)) heartbeats.Add(heartbeat);
		}

		public void Unsubscribe(IHeartbeat heartbeat) { heartbeats.Remove(heartbeat); }

		internal void Clear() { heartbeats.Clear(); }

		internal void Update(float deltaTime)
		{
			var dif = TimeSpan.FromSeconds(deltaTime);
			foreach (var h in heartbeats.ToArray())
			{
				try { h.OnHeartbeatUpdate(dif); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}

	internal class HeartbeatRunner : MonoBehaviour
	{
		void Update() { HTTPManager.Heartbeats.Update(Time.unscaledDeltaTime); }
		void OnDestroy() { HTTPManager.Heartbeats.Clear(); }
	}
}
