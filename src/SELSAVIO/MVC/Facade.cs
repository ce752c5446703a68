/*
 * Stores proxies, mediators and command types by name, and routes notifications synchronously to
 * observers keyed by notification name. Proxies are only stored; they never observe. Registering a
 * mediator turns each of its interests into an observer owned by that mediator. Registering a
 * command adds one observer per name, owned by the shared command token, which looks the type up
 * at dispatch time. Removal strips observers by owner and drops any name left with none.
 */
using System;
using System.Collections.Generic;

namespace SELSAVIO.MVC
{
	/// <summary>
	/// The single registry of proxies, mediators and commands. A notification goes to every observer
	/// registered for its name (mediator interests and commands, in registration order); each
	/// command runs as a new instance. Dispatch works on a copy, so handlers may change
	/// registrations; an observer removed meanwhile is skipped.
	/// </summary>
	public class Facade : INotifier
	{
		private class Observer
		{
			public object owner;
			public Action<INotification> handler;
		}

		private static Facade instance;
		/// <summary>
		/// One token owns every command observer, so RemoveObservers can tell command observers
		/// apart from mediator observers.
		/// </summary>
		private static readonly object commandOwner = new object();

		private readonly Dictionary<string, IProxy> proxies = new Dictionary<string, IProxy>();
		private readonly Dictionary<string, IMediator> mediators = new Dictionary<string, IMediator>();
		private readonly Dictionary<string, Type> commands = new Dictionary<string, Type>();
		private readonly Dictionary<string, List<Observer>> observers = new Dictionary<string, List<Observer>>();

		protected Facade()
		{
		}

		public static Facade Instance
		{
			get { return instance ?? (instance = new Facade()); }
		}

		public void SendNotification(INotification notification)
		{
			List<Observer> list;
			// A null notification, a null name, or a name nobody observes does nothing.
			if (notification == null || notification.Name == null || !observers.TryGetValue(notification.Name, out list))
			{
				return;
			}
			foreach (Observer o in list.ToArray())
			{
				if (list.Contains(o))
				{
					o.handler(notification);
				}
			}
		}

		public void RegisterProxy(IProxy proxy)
		{
			// A second proxy under the same name replaces the first without calling the first
			// one's OnRemove. OnRegister runs after the proxy is stored, so it can already be
			// retrieved inside OnRegister.
			proxies[proxy.ProxyName] = proxy;
			proxy.OnRegister();
		}

		public IProxy RetrieveProxy(string name)
		{
			IProxy proxy;
			return name != null && proxies.TryGetValue(name, out proxy) ? proxy : null;
		}

		public bool HasProxy(string name)
		{
			return RetrieveProxy(name) != null;
		}

		public IProxy RemoveProxy(string name)
		{
			IProxy proxy = RetrieveProxy(name);
			if (proxy != null)
			{
				proxies.Remove(name);
				proxy.OnRemove();
			}
			return proxy;
		}

		public void RemoveAllProxy()
		{
			// The keys are copied because RemoveProxy changes the dictionary during the loop.
			foreach (string name in new List<string>(proxies.Keys))
			{
				RemoveProxy(name);
			}
		}

		/// <summary>
		/// A mediator registered under a name already in use replaces the earlier one.
		/// </summary>
		public void RegisterMediator(IMediator mediator)
		{
			if (mediators.ContainsKey(mediator.MediatorName))
			{
				RemoveMediator(mediator.MediatorName);
			}
			mediators[mediator.MediatorName] = mediator;
			// A null interest map registers no observers. OnRegister runs after the observers are
			// added.
			IDictionary<string, Action<INotification>> interests = mediator.ListNotificationInterests();
			if (interests != null)
			{
				foreach (KeyValuePair<string, Action<INotification>> interest in interests)
				{
					AddObserver(interest.Key, mediator, interest.Value);
				}
			}
			mediator.OnRegister();
		}

		public IMediator RetrieveMediator(string name)
		{
			IMediator mediator;
			return name != null && mediators.TryGetValue(name, out mediator) ? mediator : null;
		}

		public bool HasMediator(string name)
		{
			return RetrieveMediator(name) != null;
		}

		public IMediator RemoveMediator(string name)
		{
			IMediator mediator = RetrieveMediator(name);
			if (mediator != null)
			{
				mediators.Remove(name);
				// A null name makes RemoveObservers clear this mediator's observers under every
				// notification name.
				RemoveObservers(null, mediator);
				mediator.OnRemove();
			}
			return mediator;
		}

		public void RemoveAllMediator()
		{
			foreach (string name in new List<string>(mediators.Keys))
			{
				RemoveMediator(name);
			}
		}

		public void RegisterCommand(string name, Type commandType)
		{
			// The observer is added only once per name; registering again just swaps the type, and
			// ExecuteCommand then creates the newest type.
			if (!commands.ContainsKey(name))
			{
				AddObserver(name, commandOwner, ExecuteCommand);
			}
			commands[name] = commandType;
		}

		public bool HasCommand(string name)
		{
			return commands.ContainsKey(name);
		}

		public void RemoveCommand(string name)
		{
			if (commands.Remove(name))
			{
				RemoveObservers(name, commandOwner);
			}
		}

		public void RemoveAllCommand()
		{
			foreach (string name in new List<string>(commands.Keys))
			{
				RemoveCommand(name);
			}
		}

		private void ExecuteCommand(INotification notification)
		{
			Type type;
			if (commands.TryGetValue(notification.Name, out type))
			{
				((ICommand)Activator.CreateInstance(type)).Execute(notification);
			}
		}

		private void AddObserver(string name, object owner, Action<INotification> handler)
		{
			List<Observer> list;
			if (!observers.TryGetValue(name, out list))
			{
				observers[name] = list = new List<Observer>();
			}
			list.Add(new Observer { owner = owner, handler = handler });
		}

		private void RemoveObservers(string name, object owner)
		{
			// The entries are copied because empty lists are removed from observers inside the
			// loop.
			foreach (KeyValuePair<string, List<Observer>> entry in new List<KeyValuePair<string, List<Observer>>>(observers))
			{
				if (name == null || entry.Key == name)
				{
					// Owners are matched by reference, so only observers added for this exact
					// mediator or token go.
					entry.Value.RemoveAll(o => o.owner == owner);
					// An emptied name is dropped, so SendNotification no longer finds it.
					if (entry.Value.Count == 0)
					{
						observers.Remove(entry.Key);
					}
				}
			}
		}
	}
}
