/*
 * Draws a fire effect over the base collection flag that shrinks and fades as the percentage
 * rises, and opens a durability dialog on click.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using System;
using UnityEngine;

public class CastleFireFlag:CollectionFlag{
	private const int FIRE_COUNT = 7;
	public UIWidget fire;
	private UI2DSprite[] fires = new UI2DSprite[FIRE_COUNT];
	private int[] sizes = new int[FIRE_COUNT];
	/// <summary>
	/// Starts at -1 so the first SetPrecent call always lays out the fires.
	/// </summary>
	private int preCount = -1;
	public void Awake(){
		for (int i=0; i<FIRE_COUNT; i++) {
			fires[i] = fire.transform.FindChild(i.ToString()).GetComponent<UI2DSprite>();
			sizes[i] = fires[i].width;
		}
	}
	public override void SetPrecent(float percent){
		base.SetPrecent (percent);
		fire.alpha = (1f - percent * 0.4f);
		// This is the index of the last visible fire. For percent 0.4, 60 * 0.06667 gives 4, so
		// fires 0 to 4 show at 0.84 of their Awake width. Percent 0 rounds to 7 and shows all
		// seven, while percent 1 gives 0 and still shows fire 0.
		int count = Convert.ToInt32((1f-percent) * 100 * 0.06667f);
		if (preCount != count) {
			for (int i=0; i<FIRE_COUNT; i++) {
				if (i <= count) {
					fires [i].gameObject.SetActive (true);
					fires [i].width = Convert.ToInt32(sizes [i] * (1f - percent * 0.4f));
					fires [i].height = fires [i].width;
				} else {
					fires [i].gameObject.SetActive (false);
                }
            }
            preCount = count;
        }
    }

    public void OnClickCastleFire() {

        GKFrameManager.Instance.Show(
            "durabilityview_dialog",
            "durabilityview_content",
            null,
            "popwindow");
    }

}
