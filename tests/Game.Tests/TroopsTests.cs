using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class TroopsTests
	{
		[Fact]
		public void Probe()
		{
			using (var h = new GameHarness())
			{
				try { h.ToCity(); } finally { System.IO.File.WriteAllText("/tmp/troops/screen.txt", h.Screen()); }
			}
		}
	}
}
