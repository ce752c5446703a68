/*
 * Base class for models: it keeps a name, falls back to "Proxy" when none is given, and forwards
 * SendNotification to the shared facade.
 */
namespace SELSAVIO.MVC
{
	/// <summary>
	/// Model holder registered with the facade under its name.
	/// </summary>
	public class Proxy : IProxy, INotifier
	{
		public const string NAME = "Proxy";

		protected string m_proxyName;

		public Proxy() : this(NAME)
		{
		}

		public Proxy(string name)
		{
			// A null name becomes NAME, so two unnamed proxies share one key, and the later one
			// replaces the earlier in the facade.
			m_proxyName = name ?? NAME;
		}

		public string ProxyName
		{
			get { return m_proxyName; }
		}

		public Facade Facade
		{
			get { return Facade.Instance; }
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
