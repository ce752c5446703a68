/*
 * List row showing an activity's banner image. The image is fetched from an asset bundle through
 * ResourceManager by asset name. A network indicator keyed by that name is shown until the load
 * callback hides it, whether or not a texture came back.
 */
using System;
using UnityEngine;

using SELSAVIO;
using WelveLia;

public class ActivityImageItem : ViewListItem
{
	public static string TypeName = "ActivityImageItem";

	public UITexture image;
	
	public GameObject indicator;
	
	private ActivityVO vo;
	
	public override string Type
	{
		get{ return TypeName; }
	}

	public override object Data
	{
		get{return data;}
		set
		{
			data = null;
			data = value;
			SetData(data as ActivityVO);
		}
	}
	
	public void SetData(ActivityVO vo)
	{
		this.vo = vo;

		NetIndicatorManager.Instance.ShowIndicator(vo.asset_name, new NetIndicatorVO(){trigger = indicator, POS = INDICATOR_POS.CUSTOM, Mask = true});

		ResourceManager.Instance.getBundleAssets(this, vo.asset_name, typeof(Texture2D), new Action<UnityEngine.Object>(result => {
			if (result != null)
			{
				image.mainTexture = result as Texture2D;
			}
			NetIndicatorManager.Instance.HideIndicator(vo.asset_name);
		}), string.Empty, false);

	}
	
	public void OnClickItem()
	{
		if (!vo.tips_state)
		{
			// Writes a flag keyed by the activity id once the activity has been opened. The menu
			// row writes the same key, and both then pass the activity up the hierarchy.
			PlayerPrefs.SetInt(vo.id.ToString(), 1);
		}
		SendMessageUpwards("JumpViewFromImage", vo);
	}
}
