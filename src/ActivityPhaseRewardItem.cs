/*
 * One reward phase: a column of ActivityRewardItem children, one per reward, stacked 55 units
 * apart. Beside the column sit a point label and a tick or cross sprite, centered on it. Children
 * are matched by index name and added or destroyed to fit the reward count. bg height is set from
 * the stack, and getHeight adds 23 to it.
 */
using UnityEngine;

using SELSAVIO;
using WelveLia;

public class ActivityPhaseRewardItem : MonoBehaviour
{

	public UISprite bg;
	
	public Transform line;
	
	public UILabel lblPoint;
	
	public UISprite imageState;
	
	public ActivityRewardItem rewardItemTemp;

	public void SetData(int[][] rewards,int point,bool state)
	{
		ExtraMethods.Reset(transform);
		ActivityRewardItem[] items = GetComponentsInChildren<ActivityRewardItem>();

		int childCount = items == null ? 0 : items.Length;
		int listCount = rewards.Length;
		
		int distCount = (listCount - childCount);
		if (distCount > 0)
		{
			for (int i = childCount; i < listCount; i++)
			{
				ActivityRewardItem rewardItem = GameObject.Instantiate(rewardItemTemp) as ActivityRewardItem;
				rewardItem.name = i.ToString();
				ExtraMethods.Reset(rewardItem.transform);
				rewardItem.transform.parent = this.transform;
				rewardItem.transform.localScale = Vector3.one;
			}
		}
		else if (distCount < 0)
		{
			for (int i = childCount-1 ; i >= listCount ;i--)
			{
				Transform rmItem = transform.Find(i.ToString());
				GameObject.Destroy(rmItem.gameObject);
			}
		}

		int heightvalue = 0;
		for (int i = 0; i < rewards.Length; i++)
		{
			Transform temp = transform.Find(i.ToString());
			if (null == temp)
			{
				continue;
			}
			ActivityRewardItem rewardItem = temp.GetComponent<ActivityRewardItem>();
			// Each reward is read as item id at index 1 and count at index 2. Three rewards sit at
			// y 0, −55 and −110, which makes bg 165.
			rewardItem.SetData(rewards[i][1],rewards[i][2]);
			rewardItem.transform.localPosition = new Vector3(0, heightvalue, 0);
			heightvalue -= 55;
		}

		bg.height =  Mathf.Abs(heightvalue);

		lblPoint.text = ExtraMethods.FormatWithComma(point);

		if (state)
		{
			imageState.spriteName = "gou";
		}
		else
		{
			imageState.spriteName = "cha";
		}
		
		imageState.MakePixelPerfect();
		// Both are placed at half the column height using integer division, so a height of 165
		// gives −82.
		lblPoint.transform.localPosition = new Vector3(lblPoint.transform.localPosition.x,-bg.height/2 * 1,lblPoint.transform.localPosition.z);
		imageState.transform.localPosition = new Vector3(imageState.transform.localPosition.x,-bg.height/2*1,imageState.transform.localPosition.z);
	}

	public int getHeight()
	{
		return bg.height + 23;
	}
	
}
