/*
 * A header row that loads a texture from asset bundles into headbg, shows a masked loading
 * indicator over it until the load callback arrives, and clears the title.
 */
using UnityEngine;
using WelveLia;
using SELSAVIO.AssetBundles;
using System;

public class MessageHeadItem : ViewListItem {

	public static int height = 183;
	public static string TypeName = "MessageHeadItem";
	public UITexture headbg;
	public UILabel lblTitle;

	public override string Type{
			get{
				return TypeName;
			}
		}

	public void SetData(string head){
		// The indicator is keyed by the asset path and drawn one depth above headbg; the callback
		// hides it with the same key.
		NetIndicatorManager.Instance.ShowIndicator(head, new NetIndicatorVO(){
			trigger = headbg.gameObject,POS = INDICATOR_POS.CUSTOM,Mask = true,Depth = headbg.depth + 1});
		Bundles.Instance.LoadAsset(this, head, typeof(Texture2D), (UnityEngine.Object obj)=>{
			headbg.mainTexture = obj as Texture2D;
			NetIndicatorManager.Instance.HideIndicator(head);
		});

		lblTitle.text = string.Empty;
	}
}
