/*
 * Tests the MVC framework's mediator registration, notification routing and macro commands, using
 * a probe view, a probe mediator and two sub-commands that write to a shared log. The constructor
 * runs before every test and resets the engine loop, empties the Facade of mediators, commands and
 * proxies, and clears Log, so registrations and log entries never carry over between tests. The
 * "Engine" collection keeps these tests from running in parallel with other tests that use the
 * same singletons.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The first test expects that activating an object with this component registers a
	/// ProbeMediator wrapping it, and that destroying the object unregisters it after one frame.
	/// </summary>
	[Register(typeof(ProbeMediator))]
	[RequireComponent(typeof(__RegisterMediator))]
	public class ProbeView : MonoBehaviour
	{
		/// <summary>
		/// Filled only by the mediator's probe_ping handler, one "name:payload" string per
		/// notification.
		/// </summary>
		public List<string> received = new List<string>();
	}

	public class ProbeMediator : Mediator
	{
		/// <summary>
		/// RetrieveMediator looks the mediator up by this string, which hides the base NAME.
		/// </summary>
		public new const string NAME = "ProbeMediator";

		public ProbeMediator(ProbeView view) : base(NAME, view)
		{
		}

		public override IDictionary<string, Action<INotification>> ListNotificationInterests()
		{
			// Adds to the base map rather than replacing it, so any interests the base declares
			// still apply. Only probe_ping is routed here, which is why probe_other never reaches
			// the view.
			IDictionary<string, Action<INotification>> map = base.ListNotificationInterests();
			map.Add("probe_ping", n => ((ProbeView)ViewComponent).received.Add(n.Name + ":" + n.Obj));
			return map;
		}
	}

	public class StepA : SimpleCommand
	{
		/// <summary>
		/// Logs a tag, the command instance and the notification, so a test can check run order,
		/// instance identity and which send each run belonged to.
		/// </summary>
		public override void Execute(INotification n) { FrameworkTests.Log.Add(Tuple.Create("A", (object)this, n)); }
	}

	public class StepB : SimpleCommand
	{
		public override void Execute(INotification n) { FrameworkTests.Log.Add(Tuple.Create("B", (object)this, n)); }
	}

	public class ProbeStartUpCommand : MacroCommand
	{
		protected override void InitializeMacroCommand()
		{
			AddSubCommand(typeof(StepA));
			AddSubCommand(typeof(StepB));
		}
	}

	[Collection("Engine")]
	public class FrameworkTests
	{
		public static readonly List<Tuple<string, object, INotification>> Log = new List<Tuple<string, object, INotification>>();

		/// <summary>
		/// xUnit builds a new instance for each test, so this cleanup runs before every test.
		/// </summary>
		public FrameworkTests()
		{
			EngineLoop.Reset();
			Facade.Instance.RemoveAllMediator();
			Facade.Instance.RemoveAllCommand();
			Facade.Instance.RemoveAllProxy();
			Log.Clear();
		}

		[Fact]
		public void RegisteredViewGetsItsMediatorWhichHearsOnlyItsInterests()
		{
			GameObject go = new GameObject("probe");
			// The view is added while the object is inactive, so ProbeView and its required
			// component are both attached before activation triggers registration.
			go.SetActive(false);
			ProbeView view = go.AddComponent<ProbeView>();
			go.SetActive(true);

			IMediator mediator = Facade.Instance.RetrieveMediator(ProbeMediator.NAME);
			Assert.IsType<ProbeMediator>(mediator);
			Assert.Same(view, mediator.ViewComponent);

			Facade.Instance.SendNotification(new Notification("probe_ping", 7));
			Facade.Instance.SendNotification(new Notification("probe_other", 8));
			Assert.Equal(new[] { "probe_ping:7" }, view.received);

			UnityEngine.Object.Destroy(go);
			// Destroy takes effect at the end of a frame, so one Frame() must run before the
			// mediator is gone.
			EngineLoop.Frame();
			Assert.Null(Facade.Instance.RetrieveMediator(ProbeMediator.NAME));
		}

		[Fact]
		public void MacroCommandRunsSubCommandsInOrderAsNewInstances()
		{
			Facade.Instance.RegisterCommand("probe_start", typeof(ProbeStartUpCommand));
			Notification first = new Notification("probe_start");
			Notification second = new Notification("probe_start");
			Facade.Instance.SendNotification(first);
			Facade.Instance.SendNotification(second);

			Assert.Equal(new[] { "A", "B", "A", "B" }, Log.ConvertAll(e => e.Item1));
			Assert.Equal(new INotification[] { first, first, second, second }, Log.ConvertAll(e => e.Item3));
			// Four distinct instances for four runs: no command object is reused across
			// sub-commands or across sends.
			Assert.Equal(4, new HashSet<object>(Log.ConvertAll(e => e.Item2)).Count);
		}

		[Fact]
		public void MissingProxyIsNullSoInstanceGetterIsNullBeforeRegistration()
		{
			Assert.Null(Facade.Instance.RetrieveProxy("NoSuchProxy"));
			Assert.Null(QuickShopProxy.Instance);

			QuickShopProxy proxy = new QuickShopProxy();
			Facade.Instance.RegisterProxy(proxy);
			Assert.Same(proxy, QuickShopProxy.Instance);

			Facade.Instance.RemoveProxy(QuickShopProxy.NAME);
			Assert.Null(QuickShopProxy.Instance);
		}
	}
}
