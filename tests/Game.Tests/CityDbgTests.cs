using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
namespace Game.Tests {
[Collection("Engine")]
public class CityDbgTests {
	[Fact] public void Dbg() {
		var logs = new List<string>();
		Application.LogCallback cb = (c, s, t) => { if (t != LogType.Log) logs.Add(t + ": " + c + "\n" + string.Join("\n", s.Split('\n').Take(8))); };
		using (var h = new GameHarness()) {
			h.ToCity();
			Application.logMessageReceived += cb; h.RunUntil(() => false, 3);
			lock (h.Server.World) { var p = h.Server.World.Players.Values.Single(); var b = p.City.Buildings.First(x => x.type_id == 16); b.collect_time -= 7200; h.Server.Push(p, 0, new { building = b }); }
			h.RunUntil(() => false, 4);
			var f = CityProxy.Instance.City.FindBuildingsByType(16)[0];
			f.Produce(); int sct; lock (h.Server.World) sct = h.Server.World.Players.Values.Single().City.Buildings.First(x => x.type_id == 16).collect_time; logs.Add("server ct=" + sct);
			logs.Add("farm ct=" + f.collect_time + " now=" + Settings.ServerTime + " out=" + f.Output + " cap=" + f.Capacity + " need=" + f.NeedShowProduce + " farms=" + CityProxy.Instance.City.Farms.Count + " hb=" + (HeartBeatProxy.Instance != null));
			System.IO.File.WriteAllText("/tmp/city/screen.txt", h.Screen());
		}
		Application.logMessageReceived -= cb;
		System.IO.File.WriteAllLines("/tmp/city/log.txt", logs);
	}
}}
