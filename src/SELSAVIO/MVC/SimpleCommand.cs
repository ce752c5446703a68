namespace SELSAVIO.MVC
{
	/// <summary>
	/// A command the facade creates anew for every notification sent under its registered name.
	/// </summary>
	public class SimpleCommand : ICommand, INotifier
	{
		public Facade Facade
		{
			get { return Facade.Instance; }
		}

		public virtual void Execute(INotification notification)
		{
		}

		public void SendNotification(INotification notification)
		{
			Facade.SendNotification(notification);
		}
	}
}
