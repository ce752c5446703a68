using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class PlayerItemsTests
	{
		[Fact]
		public void Probe()
		{
			var log = new System.Collections.Generic.List<string>();
			UnityEngine.Application.logMessageReceived += (c, st, t) => { if (t != UnityEngine.LogType.Log) log.Add(t + ": " + c + "\n" + st); };
			using (var h = new GameHarness())
			{
				h.ToCity();
				foreach (string step in System.IO.File.ReadAllLines("/tmp/pi/steps.txt")) { if (step.StartsWith("tap ")) h.Tap(step.Substring(4)); else h.Do(step); h.Wait(1); }
				System.IO.File.WriteAllText("/tmp/pi/screen.txt", h.Screen() + "\n-----\n" + string.Join("\n", log));
			}
		}
	}
}
