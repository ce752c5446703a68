/*
 * Spawns reward feedback at a UI position. If the rewards include inventory, it sends one
 * inventory notification. For each changed resource it starts a collection effect and a floating
 * "+amount" label. The labels are staggered by half a second times their index, so they appear one
 * after another.
 */
using UnityEngine;
using GKServer;
using System.Collections.Generic;
using System.Collections;
using SELSAVIO;
using SELSAVIO.MVC;
using WelveLia;

public class MapFlyEffect : MonoBehaviour
{
	public MapFlyText flyTextPrefab;

	public void PlayExploreAnim(Vector3 NGUIpos,ApiReceiveRewardsVO rewards,List<int[]> m_diffs, Dictionary<string, int> m_diffItems)
	{
		if (rewards != null && rewards.inventory != null)
		{
			Facade.Instance.SendNotification(new OpenRewardsEffectNotication(NGUIpos, rewards, m_diffItems));
		}
		// Each m_diffs entry is [resource type, amount]; the entry at index 2 waits 1 second
		// before its label appears.
		for (int i = 0; i < m_diffs.Count; i++)
		{
			//播动画
			MainGame.Instance.chrome.collectionEffect.collectionExplore(NGUIpos,m_diffs[i]);
			PlayFlyText(NGUIpos, m_diffs[i],i);
		}
	}

	void PlayFlyText(Vector3 NGUIpos, int[] text, int index)
	{
		StartCoroutine(Play(NGUIpos, text[1], GetSpriteName(text[0]),null,index));
	}

	string GetSpriteName(int type)
	{
		// An unknown type returns an empty name, which makes MapFlyText show its texture slot;
		// PlayFlyText passes null as that texture.
		switch ((ResourceConstants)type)
		{
			case ResourceConstants.FOOD:
				return "ico_food";
			case ResourceConstants.WOOD:
				return "ico_wood";
			case ResourceConstants.STONE:
				return "ico_ore";
			case ResourceConstants.ORE:
				return "ico_stone";
			case ResourceConstants.GOLD:
				return "ico_gold";
			default:
				return string.Empty;
		}
	}

	IEnumerator Play(Vector3 resPos, int num, string s_name, Texture texture,int index)
	{
		yield return new WaitForSeconds(index*0.5f);
		Create(resPos).Play(num, s_name, texture);
	}


	MapFlyText Create(Vector3 pos)
	{
		MapFlyText t = (MapFlyText)GameObject.Instantiate(flyTextPrefab);
		// The label is parented under this object, its transform is reset, and then it is placed
		// at the world position pos.
		t.gameObject.transform.parent = this.transform;
		t.gameObject.transform.Reset();
		t.gameObject.transform.position = pos;
		t.gameObject.SetActive(true);
		return t;
	}
}
