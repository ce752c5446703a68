using UnityEngine;

namespace SELSAVIO.Net
{
	/// <summary>
	/// Hidden object that delivers socket events in the player loop.
	/// </summary>
	public class GKWebSocketDispatcher : MonoBehaviour
	{
		void Update()
		{
			GKWebSocketManager.Instance.Update();
		}
	}
}
