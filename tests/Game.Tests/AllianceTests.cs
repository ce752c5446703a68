using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class AllianceTests
	{
		[Fact]
		public void AllianceProbe()
		{
			using (var h = new GameHarness())
			{
				bool ok = h.RunUntil(() => Settings.InitDone && MainGame.Instance != null && StartUp.instance == null && h.Find<City>() != null, 60);
				System.IO.File.WriteAllText("/tmp/alli/screen.txt", ok + "\n" + h.Screen());
			}
		}
	}
}
