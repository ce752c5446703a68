using System;
using System.Linq;
using SELSAVIO.I18N;
using UnityEngine;
using UnityEngine.Purchasing;
using WelveLia;
using Xunit;

namespace Game.Tests
{
	// Purchases, quests, events, login rewards and ranking (J97-J105).
	[Collection("Engine")]
	public class PurchasesTests
	{
		static T Shown<T>(GameHarness h) where T : Component
		{
			T c = null;
			Assert.True(h.RunUntil(() => (c = h.Find<T>()) != null, 10), typeof(T).Name + " not shown\n" + h.Screen());
			return c;
		}

		static void Tap(GameHarness h, string name)
		{
			Assert.True(h.RunUntil(() => Player.Host.Find(name) != null, 5), "nothing to tap: " + name + "\n" + h.Screen());
			h.Do("tap " + name);
			h.RunUntil(() => false, 0.2f);
		}

		[Fact]
		public void J97_BuyGold()
		{
			using (var h = new GameHarness())
			{
				Application.logMessageReceived += (m, st, t) => { if (t == LogType.Exception || t == LogType.Error) Console.WriteLine("LOG " + m + "\n" + st); };
				h.ToCity();
				h.Wait(5);
				Tap(h, "btnIap");
				Shown<IAPView>(h);
				Assert.True(h.RunUntil(() => Player.Host.Find("btnBuy") != null, 5), h.Screen());
				int gold = h.Read(p => p.gold);
				foreach (var f in new[]{"controller","builder"}) Console.WriteLine("DBG " + f + "=" + typeof(PaymentProxy).GetField(f, System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(PaymentProxy.Instance));
				// unpaid: the store declines, nothing reaches the server
				Tap(h, "btnBuy");
				h.Wait(1);
				Assert.Equal(gold, h.Read(p => p.gold));
				UnityPurchasing.TestPurchaseSucceeds = true;
				Tap(h, "btnBuy");
				h.WaitFor(() => h.Read(p => p.gold) == gold + 100, "gold from the receipt");
				h.WaitFor(() => PlayerProxy.Instance.Gold == gold + 100, "gold shown");
			}
		}
	}
}
