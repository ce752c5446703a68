using System.Collections.Generic;
using UnityEngine;

public class IAPGold : MonoBehaviour
{
	public List<GameObject> golds;

	/// <summary>
	/// Shows only the gold image at index; an index outside the list hides all of them.
	/// </summary>
	public void SetGold(int index)
	{
		//looking for these images that can match the current iap bounty
		for (int i = 0; i < this.golds.Count; ++i)
		{
			this.golds[i].gameObject.SetActive(i == index);
		}
	}
}
