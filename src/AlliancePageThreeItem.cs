/*
 * Edits an alliance description and passes the text upward on submit.
 */
using UnityEngine;
using SELSAVIO.I18N;

public class AlliancePageThreeItem : ViewListItem
{
	public static string TypeName = "AlliancePageThreeItem";
	public override string Type
	{
		get { return TypeName; }
	}
	
	public UILabel lblDesc;
	public UIInput input;

	public void SetDesc(string desc)
	{
		input.value = desc;
	}

	/// <summary>
	/// Nine or more lines split into more than eight parts and are refused; eight lines pass.
	/// </summary>
	public void OnSubmit()
	{
		if (input.value.Split('\n').Length > 8)
		{
			GKAlert.Show(
				I18n.T("alert.notice.alliance.desc.limit"),
				string.Empty,
				WelveLia.ALERT_LEVEL.NOTICE,
				2,
				string.Empty,null,
				null,
				string.Empty,
				NGUIText.Alignment.Center);
			return;
		}

		SendMessageUpwards("OnSubmitInput", input.value);
	}
}
