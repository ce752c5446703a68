/*
 * Shows a troop's avatar texture, loaded by name from asset bundles, and uses the TweenAlpha on
 * the image for the transition. When no image is shown, SetTroopTexture loads one and then plays
 * the tween in reverse. Otherwise it plays the tween forward, and EndSetTroopTexture later clears
 * the image and loads the new troop's texture.
 */
using UnityEngine;
using SELSAVIO.AssetBundles;

public class TroopGroup : MonoBehaviour {
	public GameObject indictor;
	public UITexture img;
	public UISprite ico0;
	public UISprite ico1;
	public UISprite ico2;
	public GameObject platform;

	private TweenAlpha tween;
	
	public void Awake()
	{
		img.mainTexture = null;
		tween = img.GetComponent<TweenAlpha>();	
	}


	private WelveLia.TroopVO vo;
	public void SetData(WelveLia.TroopVO vo)
	{
		this.vo = vo;
		SetTroopTexture();
	}

	public void UpdateMask(bool enable)
	{
		(img.parent.GetComponent<UIPanel>()).enabled = enable;
	}

	public void SetTroopTexture()
	{
		// With no texture yet, the new image is loaded straight away and the tween runs in
		// reverse.
		if (null == img.mainTexture)
		{
			ShowImage(delegate() 
			{ 
				tween.PlayReverse();
			});
		}
		else
		{
			tween.PlayForward();
		}

	}

	public void EndSetTroopTexture()
	{
		// Returns when the tween is running in reverse, so only the forward direction clears and
		// reloads the image.
		if (tween.direction == AnimationOrTween.Direction.Reverse)
		{
			return;
		}
		img.mainTexture = null;
		ShowImage(delegate() 
		{ 
			tween.PlayReverse();
		});
	}


	string loadName;
	private void ShowImage(System.Action callBack)
	{
		string troopName = "troop_avatar_" + vo.type_id;
		NetIndicatorManager.Instance.ShowIndicator("troop_img",
		                                           new NetIndicatorVO()
		                                           {
			trigger = indictor,
			POS = INDICATOR_POS.CUSTOM,
			Mask = false
		});
		loadName = troopName;
		Bundles.Instance.LoadAsset(this, troopName, typeof(Texture2D),
		                           delegate(UnityEngine.Object obj) {
			// Drops stale results: if SetData changed to another troop type before this load
			// finished, the texture is ignored.
			if (troopName != "troop_avatar_" + vo.type_id) return;
			NetIndicatorManager.Instance.HideIndicator("troop_img");
			loadName = null;
			img.mainTexture = obj as Texture2D;
			if(vo.TroopType == TroopTypeConstants.CHARIOT){
				platform.SetActive(true);
				// Chariots use a lower image offset than other troop types.
				img.parent.transform.localPosition = new Vector3(170f, -470f, 0f);
			}else{
				platform.SetActive(true);
				img.parent.transform.localPosition = new Vector3(170f, -426f, 0f);
			}

			callBack();
		}, string.Empty);
	}
}
