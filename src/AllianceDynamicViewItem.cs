/*
 * Renders one feed entry: setting Data casts it to ChatVO and fills the message label and the
 * formatted-time label; TypeName is the key the list uses to reuse these rows.
 */
using System;
using SELSAVIO;
using UnityEngine;
using GKView;

public class AllianceDynamicViewItem : ViewListItem
{
	public static string TypeName = "AllianceDynamicViewItem";

	public UILabel lblTime;
	public UILabel lblMsg;

	public override string Type
	{
		get
		{
			return TypeName;
		}
	}

	public override object Data
	{
		get
		{
			return data;
		}
		set
		{
			data = null;
			data = value;
			SetData(data as ChatVO);
		}
	}

	public void SetData(ChatVO vo)
	{
		lblMsg.text = vo.dynamicMsg;
		lblTime.text = Utils.FormatTime(vo.time);
	}
}
