/*
 * A named model that the facade stores by ProxyName, calling OnRegister when it is stored and
 * OnRemove when it is removed.
 */
namespace SELSAVIO.MVC
{
	public interface IProxy
	{
		string ProxyName { get; }
		void OnRegister();
		void OnRemove();
	}
}
