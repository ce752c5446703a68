/*
 * Lets the player pick a hero avatar from a grid of icons and preview it before confirming. show
 * activates the panel and calls initData, which builds the icon lookup once and then selects the
 * avatar PlayerProxy currently holds. Picking a different icon plays the preview's TweenAlpha
 * forward, and endSetPlayerAvatar loads the new picture, plays the tween back in its load callback
 * and shows OK only when the choice differs from the stored avatar. OK and close are reported to
 * ancestor objects through SendMessageUpwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChangePlayerAvatarListView : MonoBehaviour
{
	public const int HERO_AVATAR_MAX = 8;
	public UITexture avatarTexture;
	/**
	 * icos
	 */
	public GameObject icos;
	public GameObject okButton;
	public GameObject indictor;

	private UITexture[] icoTextures;
	private GameObject[] icoSelects;
	/// <summary>
	/// Maps an icon ID, parsed from the icon's GameObject name, to its index in icoTextures and
	/// icoSelects.
	/// </summary>
	private Dictionary<int, int> icoIds;
	/// <summary>
	/// Zero means no icon is selected yet, so selectIco skips hiding a previous highlight.
	/// </summary>
	private int currentId;
	private bool isInitUI = false;
	/*hero头像的ID*/
	public int avatar
	{
		get;
		set;
	}					

	/**
	 * @brief 初始化数据
	 */
	public void initData()
	{
		initUI ();
		setDatas ();
	}

	/**
	 * @brief 初始化UI
	 */
	private void initUI()
	{
		// The icon lookup is built only on the first show; later shows reuse it and only reselect.
		if(isInitUI)
		{
			return;
		}
		isInitUI = true;
		// Every UITexture under icos must be named with an integer ID and have a child named
		// "select", or the parse or the select lookup throws; a duplicate ID makes Add throw.
		icoTextures = icos.GetComponentsInChildren<UITexture>(); 
		int icoLen = icoTextures.Length;
		icoSelects = new GameObject[icoLen];
		icoIds = new Dictionary<int,int>(icoLen);
		for(int i = 0;i < icoLen;i++)
		{
			int icoID = Convert.ToInt32(icoTextures[i].gameObject.name);
			icoTextures[i].mainTexture = PlayerProxy.Instance.loadIcoTexture(icoID);
			icoSelects[i] = icoTextures[i].transform.FindChild("select").gameObject;
			icoSelects[i].SetActive(false);
			icoIds.Add(icoID,i);
		}
	}

	private void setDatas()
	{
		avatar = PlayerProxy.Instance.Avatar;
		selectIco(PlayerProxy.Instance.Avatar);
	}

	public void show()
	{
		gameObject.SetActive(true);
		initData ();
	}

	public void hide()
	{
		gameObject.SetActive(false);
	}

	public bool isShow()
	{
		return gameObject.activeSelf;
	}

	/**
	 * @brief OK按钮被点击
	 */
	public void onClickOK()
	{
		if(currentId != PlayerProxy.Instance.Avatar)
		{
			SendMessageUpwards("clickChangePlayerAvatar",currentId);
		}
	}

	/**
	 * @brief 关闭按钮被点击
	 */
	public void onClickClose()
	{
		SendMessageUpwards("clickChangePlayerAvatarClose");
	}

	/**
	 * @brief 图标被点击
	 * @param 点击的图标名
	 */
	public void onClickIco(GameObject go)
	{
		selectIco(Convert.ToInt32(go.name));
	}

	/**
	 *  @brief 通过id选择对应抬头
	 *  @perm 抬头ID
	*/

	private void selectIco(int id)
	{
		// Hides the previous highlight first; the dictionary lookup throws if an ID has no icon in
		// the grid.
		if(currentId != 0)
		{
			icoSelects[icoIds[currentId]].SetActive(false);
		}
		// Only a changed ID restarts the preview fade, so clicking the selected icon again just
		// re-shows its highlight.
		if(currentId != id)
		{
			currentId = id;
			setPlayerAvatar();
		}
		icoSelects[icoIds[currentId]].SetActive(true);
	}

	public void setPlayerAvatar()
	{
		TweenAlpha tweenAlpha = avatarTexture.GetComponent<TweenAlpha>();
		tweenAlpha.PlayForward();
	}

	public void endSetPlayerAvatar()
	{
		// Clears the old picture, records the choice in avatar, then loads currentId's picture and
		// fades it back in once loading completes.
		avatarTexture.mainTexture = null;
		avatar = currentId;
		PlayerProxy.Instance.loadHeroAvatar (currentId, this, indictor, avatarTexture,
		                                     delegate() {
			TweenAlpha tweenAlpha = avatarTexture.GetComponent<TweenAlpha>();
			tweenAlpha.PlayReverse();
		}, "ChangePlayerAvatar");
		// With a stored avatar of 3, choosing 5 shows OK and choosing 3 again hides it.
		okButton.SetActive (currentId != PlayerProxy.Instance.Avatar);
	}
}
