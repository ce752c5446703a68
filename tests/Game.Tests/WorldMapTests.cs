using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	[Collection("Engine")]
	public class WorldMapTests
	{
		readonly ITestOutputHelper log;
		public WorldMapTests(ITestOutputHelper log) { this.log = log; }

		[Fact]
		public void Probe()
		{
			using (var h = new GameHarness())
			{
				h.ToCity();
				log.WriteLine(h.Do("tap btnCity"));
				h.Do("wait 3");
				log.WriteLine(h.Screen());
			}
		}
	}
}
