using UnityEngine;

namespace SELSAVIO.Net
{
	/// <summary>
	/// Hidden object that delivers socket events in the player loop, after the frame's updates, so
	/// what a reply starts (a restart's scene load) takes effect before the old scene's views
	/// update again.
	/// </summary>
	public class GKWebSocketDispatcher : MonoBehaviour
	{
		void LateUpdate()
		{
			GKWebSocketManager.Instance.Update();
		}
	}
}
