using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class CityJobsTests
	{
		[Fact]
		public void Probe()
		{
			using (var h = new GameHarness())
			{
				h.RunUntil(() => false, 40);
				System.IO.File.WriteAllText("/tmp/city/screen.txt", h.Screen());
			}
		}
	}
}
