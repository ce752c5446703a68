/*
 * Anything that can send a notification; Facade and Proxy both implement it.
 */
namespace SELSAVIO.MVC
{
	public interface INotifier
	{
		void SendNotification(INotification notification);
	}
}
