/*
 * Hides the block's effect object on Awake. ShowEffect turns the effect on and disables every box
 * collider in boxColliders. OnClick shows a notice alert built from the localized
 * "alert.notice.unlock" text.
 */
using SELSAVIO;
using System.Collections.Generic;
using UnityEngine;

public class CityBlockArea : MonoBehaviour
{
    public int blockIndex;
    public GameObject effect;
	public BoxCollider[] boxColliders;
	
	public void Awake ()
	{
        effect.gameObject.SetActive(false);
	}
	
	public void Hide ()
	{
        this.gameObject.SetActive(false);
	}
	
    public void ShowEffect()
    {
        effect.gameObject.SetActive(true);
        foreach (BoxCollider collider in boxColliders)
        {
            collider.enabled = false;
        }
    }

	public void OnClick()
	{
        Dictionary<string, object> dict = new Dictionary<string, object>();
            
		// Blocks 4, 5 and 6 pass level 2, 5 and 10 into the text, and any other index passes an
		// empty dictionary.
		if (blockIndex == 4) {
            dict["level"] = 2;
		}
		if (blockIndex == 5) {
            dict["level"] = 5;
		}
        if (blockIndex == 6) {
            dict["level"] = 10;
        }
        GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.notice.unlock", dict), string.Empty, WelveLia.ALERT_LEVEL.NOTICE);
	}
}
