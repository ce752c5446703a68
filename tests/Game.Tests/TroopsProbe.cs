using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class TroopsProbe
	{
		[Fact]
		public void Probe()
		{
			var log = new List<string>();
			Application.LogCallback cb = (m, st, t) => { if (t != LogType.Log) lock (log) log.Add(t + ": " + m + "\n" + st); };
			Application.logMessageReceived += cb;
			try
			{
				using (var h = new GameHarness())
				{
					try { h.ToCity(); } finally { System.IO.File.WriteAllText("/tmp/troops/screen.txt", h.Screen()); }
				}
			}
			finally { Application.logMessageReceived -= cb; System.IO.File.WriteAllText("/tmp/troops/log.txt", string.Join("\n", log)); }
		}
	}
}
