/*
 * A message that the facade routes to observers by its Name.
 */
namespace SELSAVIO.MVC
{
	public interface INotification
	{
		string Name { get; }
		object Obj { get; }
	}
}
