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
				h.ToCity();
				Tap(h, "btnIap");
				Shown<IAPView>(h);
				h.Wait(1);
				Console.WriteLine(h.Screen());
			}
		}
	}
}
