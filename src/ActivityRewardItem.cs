/*
 * Fills one reward line: the count shown as "x" plus the number, and the item's name and icon,
 * each fetched from ItemProxy by id.
 */
using UnityEngine;

using SELSAVIO;
using WelveLia;

public class ActivityRewardItem : MonoBehaviour
{

	public UILabel lblCount;

	public UILabel lblName;

	public UITexture ico;
	
	public void SetData(int itemid,int itemcount)
	{
		lblCount.text = "x" + itemcount;
		lblName.text = ItemProxy.Instance.getGdsItemVO(itemid).name;
		ico.mainTexture = Resources.Load<Texture2D>(ItemProxy.Instance.getGdsItemVO(itemid).getIcoPath());
	}

}
