/*
 * List entry showing one hero avatar: initUI finds the "ico" UITexture when it is not assigned in
 * the inspector and resets the transform, and initData loads the entry's avatar into it through
 * PlayerProxy with no loading indicator and no completion callback. The two use handlers forward
 * id as text to ancestor objects.
 */
using System;
using UnityEngine;

/**
 * @brief 玩家头像的item
 */
public class PlayerAvatarItem : ViewListItem
{	
	public static string TypeName = "PlayerAvatarItem";
	public override string Type{ get{return TypeName;}}
	public UITexture _ico;

	private int id;

	/*hero头像的ID*/
	public int avatar
	{
		get;
		set;
	}

	public override void initUI()
	{
		// The child search runs only while _ico is unset; if the child or its UITexture is missing
		// an error is logged and _ico stays null.
		if(_ico == null)
		{
			Transform icoT = transform.FindChild("ico");
			if(icoT != null)
			{
				_ico = icoT.GetComponent(typeof(UITexture)) as UITexture;
			}
			if(icoT == null || _ico == null)
			{
				Debug.LogError("-----Can't find child 'ico' in ResQuickGetItem!");
			}
		}
		ExtraMethods.Reset(transform);
	}

	/// <summary>
	/// Shows the avatar of the given entry.
	/// </summary>
	public void initData(WelveLia.PlayerAvatarVO playerAvatar)
	{
		avatar = playerAvatar.avatar;
		// Unlike the profile views, no indicator object or callback is passed, so nothing fades or
		// shows progress.
		PlayerProxy.Instance.loadHeroAvatar (avatar,this,null,_ico,
		                                     null,"hero_avatar");
	}

	/*直接使用*/
	public void onItemUse()
	{
		// Receivers named clickItemUse get the id converted to a string.
		SendMessageUpwards("clickItemUse",id.ToString());
	}

	/*购买使用*/
	public void onItemGetUse()
	{
		SendMessageUpwards("clickItemGetUse",id.ToString());
	}
}
