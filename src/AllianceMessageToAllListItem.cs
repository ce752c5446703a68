using UnityEngine;
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

/// <summary>
/// A read-only list row that fills its title, formatted time, a Resources-loaded icon and detail
/// text from a PrivateContent; it keeps no reference and raises no clicks.
/// </summary>
public class AllianceMessageToAllListItem : ViewListItem
{
	public static string TypeName = "AllianceMessageToAllListItem";
	public override string Type {
		get {
			
		return TypeName;
		}

	}


	public UILabel lblTitle;
	public UILabel lblTime;
	public UITexture ico_player;
	public UILabel lblDesc;

	public void SetData (PrivateContent content)
	{
		lblTitle.text 		= content.title;
		lblTime.text 		= content.formatTime ();
		ico_player.mainTexture = Resources.Load<Texture2D> ( content.msgIco );
		lblDesc.text 		= content.ContentDetails;
	}

}
