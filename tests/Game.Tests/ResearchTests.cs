using System;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	[Collection("Engine")]
	public class ResearchTests
	{
		readonly ITestOutputHelper o;
		public ResearchTests(ITestOutputHelper o) { this.o = o; }
		[Fact]
		public void Probe()
		{
			using (var h = new GameHarness())
			{
				try { h.ToCity(); } finally { System.IO.File.WriteAllText("/tmp/rsx/screen.txt", h.Screen()); }
				GKFrameManager.Instance.Show("researchboardview_dialog", "researchboardview_content", null, "popwindow");
				h.RunUntil(() => false, 1);
				System.IO.File.WriteAllText("/tmp/rsx/screen2.txt", h.Screen());
			}
		}
	}
}
