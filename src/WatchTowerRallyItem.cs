/*
 * Avatar cell for one rally player. It shows a highlight when the player is selected and the
 * avatar's icon, and on click sends the player's tag up the hierarchy as OnClickRallyAvatar.
 */
using System;
using UnityEngine;
using WelveLia;

public class WatchTowerRallyItem : ViewListItem {
	public static string TypeName = "WatchTowerRallyItem";
	public UITexture ico;
	public GameObject selectEffect;
	private WatchTowerRallyPlayerVO playervo;

	public override string Type {
		get {
			return TypeName;
		}
	}

	public void SetData(WatchTowerRallyPlayerVO vo) {
		playervo = vo;
		selectEffect.SetActive(vo.isSelect);
		ico.mainTexture = Resources.Load<Texture2D>(PlayerProxy.Instance.getIcoPath(vo.avatar));
	}

	public void OnClick() {
		SendMessageUpwards("OnClickRallyAvatar", playervo.tag);
	}
}
