/*
 * Shows one gift from an offer in a reward row.
 */
using UnityEngine;

public class IAPRewardItem : ViewListItem
{
	public static string TypeName = "IAPRewardItem";

	public UISprite sprite;

	public UITexture texture;

	public UILabel name;
	
	public UILabel count;

	public UISprite bg;
	
	public void setItem (int[] rewardDatas, int index)
	{
		object[] datas = Utils.getRewardParseData (rewardDatas);
		// Element 2 of the parsed data chooses texture or sprite; element 0 is then a Texture2D or
		// a sprite name, and element 1 is the display name.
		if ((bool)datas [2] == true) {
			sprite.gameObject.SetActive (false);
			texture.gameObject.SetActive (true);
			texture.mainTexture = (Texture2D)datas [0];
		} else {
			texture.gameObject.SetActive (false);
			sprite.gameObject.SetActive (true);
			sprite.spriteName = (string)datas [0];
		}
		name.text = (string)datas [1];
        // The count comes from raw reward element 2, not from the parsed data.
        count.text = ExtraMethods.FormatWithComma(rewardDatas[2]);
		// Rows alternate background sprites by even and odd index.
		bg.spriteName = ((index % 2 == 0) ? "dannvliao" : "shennvtiao");
	}
}
