/*
 * A unit of work that the facade creates anew for each notification under a name it was registered
 * for.
 */
namespace SELSAVIO.MVC
{
	public interface ICommand
	{
		void Execute(INotification notification);
	}
}
