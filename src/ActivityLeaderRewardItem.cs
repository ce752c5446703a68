/*
 * Shows one leader reward: resets the transform, writes the count as "x" plus the number, and
 * fetches the item by id twice to set its name and its icon.
 */
using UnityEngine;

using SELSAVIO;
using WelveLia;

public class ActivityLeaderRewardItem : MonoBehaviour {

	public UILabel lblName;
	
	public UITexture ico;
	
	public UILabel lblCount;
	
	public void SetData(int itemid,int count)
	{
		ExtraMethods.Reset(transform);
		lblCount.text = "x" + count;
		lblName.text = ItemProxy.Instance.getGdsItemVO(itemid).name;
		
		ico.mainTexture = Resources.Load<Texture2D>(ItemProxy.Instance.getGdsItemVO(itemid).getIcoPath());
	}
}
