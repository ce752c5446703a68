using UnityEngine;
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

/// <summary>
/// A list row that shows one AllianceContent (title, formatted time, player icon and description)
/// and passes view, reject and accept clicks to delegates set by the caller. Each click hands on
/// the content last given to SetData.
/// </summary>
public class AllianceListItem : ViewListItem
{
	public static string TypeName = "AllianceListItem";
	public override string Type {
		get {
		return TypeName;
		}
	}

	public Action<AllianceContent> OnViewHandler;
	public Action<AllianceContent> OnRejectHandler;
	public Action<AllianceContent> OnAcceptHandler;
	public UILabel lblTitle;
	public UILabel lblTime;
	public UITexture ico_player;
	public UILabel lblDesc;
	public GameObject btnGroup;
	
	public UILabel lblView;
	public UILabel lblReject;
	public UILabel lblAccept;
	
	/// <summary>
	/// Set only by SetData, so the handlers receive null if a click comes before any data.
	/// </summary>
	private 	AllianceContent 	content;
	
	public void Awake ()
	{
		lblView.text	= 	I18n.T("common.view");
		lblReject.text	= 	I18n.T("common.reject");
		lblAccept.text	= 	I18n.T("common.accept");
	}
	
	public void SetData (AllianceContent content)
	{
		this.content 	= content;
		
		lblTitle.text 		= content.title;
		lblTime.text 		= content.formatTime ();

		// PlayerIco is used as a Resources path; if no asset is found there, the texture is left
		// null.
		ico_player.mainTexture = Resources.Load<Texture2D> ( content.PlayerIco );
		lblDesc.text 		= content.desc;
		
		// Rows without buttons hide the whole group, so these rows raise no reject or accept
		// clicks.
		btnGroup.SetActive (content.haveButtons);
	}
	
	public void OnView ()
	{
		// Each delegate is optional; if it is unset, the click does nothing.
		if (OnViewHandler != null) {
			OnViewHandler (content);
		}
	}

	public void OnReject ()
	{
		if (OnRejectHandler != null) {
			
			OnRejectHandler (content);
		}
	}

	public void OnAccept ()
	{
		if (OnAcceptHandler != null) {
			OnAcceptHandler (content);
		}
	}
}
