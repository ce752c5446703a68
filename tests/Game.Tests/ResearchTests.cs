using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	[Collection("Engine")]
	public class ResearchTests
	{
		readonly ITestOutputHelper o;
		public ResearchTests(ITestOutputHelper o) { this.o = o; }
		static object Call(GameServer.Server s, GameServer.Player p, string m, object args)
		{
			var mi = typeof(GameServer.ResearchCmds).GetMethod(m, BindingFlags.NonPublic | BindingFlags.Static);
			var r = new GameServer.Req { Server = s, World = s.World, Player = p, Args = JObject.FromObject(args) };
			try { lock (s.World) return mi.Invoke(null, new object[] { r }); } catch (TargetInvocationException e) { return "ERR " + e.InnerException.Message; }
		}
		[Fact]
		public void Throwaway()
		{
			var s = new GameServer.Server(0, 0, 0);
			s.World.SkipFte = true;
			var p = s.World.NewPlayer("m", null);
			var w = p.Jobs.First(j => j.type == 20);
			Func<object, string> J = x => JsonConvert.SerializeObject(x);
			o.WriteLine(J(p.City.Buildings));
			o.WriteLine(J(Call(s, p, "Study", new { work_id = w.id, tech_id = 10102, to_level = 1 })));
			o.WriteLine(J(Call(s, p, "Study", new { work_id = w.id, tech_id = 10101, to_level = 1, resource = new { food = 0, gold = 0 } })));
			o.WriteLine(J(Call(s, p, "Study", new { work_id = w.id, tech_id = 10101, to_level = 1 })));
			o.WriteLine(J(Call(s, p, "Cancel", new { work_id = w.id })));
			o.WriteLine(J(Call(s, p, "Instant", new { tech_id = 10101, to_level = 1, gold = 5 })));
			p.food = 100;
			o.WriteLine(J(Call(s, p, "Study", new { work_id = w.id, tech_id = 10101, to_level = 2 })));
			o.WriteLine(J(Call(s, p, "Study", new { work_id = w.id, tech_id = 10101, to_level = 2, resource = new { food = 300, gold = 10 } })));
			s.World.Offset += 100;
			System.Threading.Thread.Sleep(700);
			o.WriteLine(J(p.Techs) + J(w) + p.power);
			o.WriteLine(J(Call(s, p, "LevelUpSkill", new { skill_id = 1001, to_level = 1 })));
			p.hero_skill_point = 2;
			o.WriteLine(J(Call(s, p, "LevelUpSkill", new { skill_id = 1002, to_level = 1 })));
			o.WriteLine(J(Call(s, p, "LevelUpSkill", new { skill_id = 1001, to_level = 1 })));
			o.WriteLine(J(Call(s, p, "LevelUpSkill", new { skill_id = 1002, to_level = 1 })));
			o.WriteLine(J(Call(s, p, "ResetSkill", new { type = 1, gold = 0 })));
			o.WriteLine(J(Call(s, p, "ResetSkill", new { type = 1, gold = 500 })));
		}
	}
}
