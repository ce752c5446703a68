/*
 * Base for a view mediator: it keeps a name and an optional view component, and forwards the
 * notifications it sends to the singleton facade; subclasses override the interest list and the
 * register and remove hooks.
 */
using System;
using System.Collections.Generic;

namespace SELSAVIO.MVC
{
	/// <summary>
	/// Binds a view component to the facade. Its interests (notification name to handler) are read
	/// once when it is registered.
	/// </summary>
	public class Mediator : IMediator, INotifier
	{
		public const string NAME = "Mediator";

		protected string m_mediatorName;
		protected object m_viewComponent;

		public Mediator() : this(NAME, null)
		{
		}

		public Mediator(string name) : this(name, null)
		{
		}

		public Mediator(string name, object viewComponent)
		{
			// A null name falls back to NAME, so every mediator built without a name carries the
			// same one.
			m_mediatorName = name ?? NAME;
			m_viewComponent = viewComponent;
		}

		public string MediatorName
		{
			get { return m_mediatorName; }
		}

		public object ViewComponent
		{
			get { return m_viewComponent; }
			set { m_viewComponent = value; }
		}

		public Facade Facade
		{
			get { return Facade.Instance; }
		}

		public virtual IDictionary<string, Action<INotification>> ListNotificationInterests()
		{
			// Returns a new empty map on each call, so a mediator that does not override this
			// handles no notifications.
			return new Dictionary<string, Action<INotification>>();
		}

		public virtual void OnRegister()
		{
		}

		public virtual void OnRemove()
		{
		}

		public void SendNotification(INotification notification)
		{
			Facade.SendNotification(notification);
		}
	}
}
