/*
 * Plays the explore marker at a hex cell, then after one second hands the cell's UI position and
 * reward data to the chrome fly effect. The marker hops through watpoints every 0.08 seconds until
 * Clear stops the loop and hides it.
 */
using System.Collections.Generic;
using GKServer;
using WelveLia;
using UnityEngine;

public class MapExploreEffect : MonoBehaviour
{
	public GameObject exploreEffect;
	public Transform[] watpoints;
	private ApiReceiveRewardsVO m_reward;
	private List<int[]> m_diffs;
	private Dictionary<string, int> m_diffItems;
	private Vector3 m_pos;

	public void Play(HexCell cell, ApiReceiveRewardsVO rewards)
	{
		m_reward = rewards;
		m_diffs = PlayerProxy.Instance.GetDiffResources();
		m_diffItems = GameRewardsProxy.Instance.GetChangeRewards(rewards);
		// The cell's world position is converted to a UI position through the map camera, so the
		// later fly animation starts over the cell.
		m_pos = Utils.convert3D2NGUIPosition(cell.transform.position,MainGame.Instance.map.mapCamera.gameObject.GetComponent<Camera>());
		PlayAnimation();

		// The fly animation is scheduled only when there is inventory or at least one changed
		// resource.
		if (rewards.inventory != null || m_diffs.Count > 0)
		{
			Invoke("PlayFlyAnimation", 1);
		}
	}

	void PlayAnimation()
	{
		exploreEffect.gameObject.SetActive(true);
		InvokeRepeating("LoopAnimation", 0, 0.08f);
	}

	void PlayFlyAnimation()
	{
		if (IsInvoking("PlayFlyAnimation"))
		{
			CancelInvoke("PlayFlyAnimation");
		}
		MainGame.Instance.chrome.mapExploreEffect.PlayExploreAnim(m_pos, m_reward, m_diffs, m_diffItems);
	} 
	int loop_tag;

	void LoopAnimation()
	{
		// Cycles 1 through 7 and then 0, so watpoints needs at least eight entries.
		loop_tag ++;
		if (loop_tag > 7)
		{
			loop_tag = 0;
		}
		exploreEffect.transform.localPosition = watpoints[loop_tag].localPosition;
	}

	public void Clear()
	{
		if (IsInvoking("LoopAnimation"))
		{
			CancelInvoke("LoopAnimation");
		}
		if (exploreEffect.activeSelf)
		{
			exploreEffect.SetActive(false);
		}
	}
}
