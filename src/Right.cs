/*
 * HUD holder for limited-offer, builder and worker-bar prefab references; Layout does nothing.
 */
using UnityEngine;

public class Right : MonoBehaviour {

	public GameObject limitedOffer;
	public GameObject builder;

	public WorkerBar workerBarPrefab;

	public void Layout(){

	}
}
