using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
namespace Game.Tests
{
	[Collection("Engine")]
	public class ProbePlayerTmp
	{
		readonly ITestOutputHelper o; public ProbePlayerTmp(ITestOutputHelper o) { this.o = o; }
		static object Call(string m, params object[] a) => typeof(PlayerItemsTests).GetMethod(m, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, a);
		[Fact]
		public void Probe()
		{
			var h = (GameHarness)Call("WithSword", new object[] { (Action<GameServer.Player>)(p => { p.AddItem(11, 5); }) });
			using (h)
			{
				Steps.Tap(h, "avatar");
				Steps.Tap(h, "equip/1");
				h.WaitForContent("equip_type_list_content");
				h.Wait(1);
				var lv = h.Find<EquipTypeListView>().listView;
				var bf = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
				var pn = lv.dragPanel.GetComponent<UIPanel>();
				o.WriteLine($"n={EquipProxy.Instance.getPlayerEquipsByType(EquipTypeConstants.WEAPONS).Count} cw={lv.cellWidth} mov={lv.movement} start={typeof(GKListView).GetField("startIndex", bf).GetValue(lv)} zero={typeof(GKListView).GetField("listZeroOffsetX", bf).GetValue(lv)} co={pn.clipOffset} clip={pn.baseClipRegion} vis={lv.VisibleItems.Count}");
				o.WriteLine(h.Screen().Split("equip_type_list_content(Clone)")[1].Substring(0, 1500));
				h.Tap("closeButton");
				h.Wait(1);
				Call("BlacksmithMenu", h, "ico_storagebox");
				h.WaitForContent("equip_materials_content");
				var tg = Player.Host.Find("tabMaterials").GetComponent<UIToggle>();
				var ms = typeof(UIToggle).GetField("mStarted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				foreach (var t in UIToggle.list) o.WriteLine("list " + Player.Host.PathOf(t.gameObject) + " g=" + t.group + " v=" + t.value + " started=" + ms.GetValue(t) + " oc=" + string.Join(",", t.onChange.Select(d => d.methodName + "@" + (d.target == null ? "null" : Player.Host.PathOf(((Component)d.target).gameObject)))));
				o.WriteLine("before " + tg.value + " en=" + tg.enabled + " path=" + Player.Host.PathOf(tg.gameObject));
				o.WriteLine(h.Do("tap tabMaterials"));
				var sv = h.Find<StorageBoxListView>();
				o.WriteLine("after " + tg.value + " tab=" + sv.CurrentTab);
				for (int i = 0; i < 10; i++) { UnityEngine.EngineLoop.Frame(); o.WriteLine("f" + i + " " + tg.value + " tab=" + sv.CurrentTab); }
				h.Wait(1);
				o.WriteLine(h.Screen().Split("equip_materials_content(Clone)")[1].Substring(0, 2500));
			}
		}
	}
}
