/*
 * Picks a logo and a background anchor layout once on Start from the screen aspect ratio, and on
 * destroy unloads unused assets and clears all three textures.
 */
using UnityEngine;

public class LoadingBG : MonoBehaviour {

    public UITexture bg;
    public UITexture logo;
    public UITexture logo1;

	// Use this for initialization
	public void Start () {
        AdjustPosition();
	}
    void AdjustPosition()
    {
        float aspect = (float)Screen.width/ (float)Screen.height;
        // 1.775 sits just under 16:9 (1.778). A 1920x1080 screen takes this branch, while 1024x768
        // (1.333) uses logo1 with 0 to 1000 offsets.
        if (aspect >= 1.775f)
        {
            logo.gameObject.SetActive(true);
            logo1.gameObject.SetActive(false);
            bg.bottomAnchor.Set(0f, -30f);
            bg.topAnchor.Set(0f, 970f);
        }
        else 
        {
            logo.gameObject.SetActive(false);
            logo1.gameObject.SetActive(true);
            bg.bottomAnchor.Set(0f, 0f);
            bg.topAnchor.Set(0f, 1000f);
        }
        bg.UpdateAnchors();
    }
	public void OnDestroy()
	{
        Resources.UnloadUnusedAssets();
        bg.mainTexture = null;
        logo.mainTexture = null;
        logo1.mainTexture = null;
	}
}
