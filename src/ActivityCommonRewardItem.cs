/*
 * Shows one reward entry. It resets the transform, writes the count as "x" plus the number (5
 * gives "x5"), and loads the item's name and icon from ItemProxy by id.
 */
using UnityEngine;

using SELSAVIO;
using WelveLia;

public class ActivityCommonRewardItem : MonoBehaviour {

	public UITexture ico;
	
	public UILabel lblName;
	
	public UILabel lblCount;

	public void SetData(int itemid,int count)
	{
		ExtraMethods.Reset(transform);
		lblCount.text = "x" + count;
		
		ItemVO itemVO = ItemProxy.Instance.getGdsItemVO(itemid);

		lblName.text = itemVO.name;

		ico.mainTexture = Resources.Load<Texture2D>(itemVO.getIcoPath());
	}
}
