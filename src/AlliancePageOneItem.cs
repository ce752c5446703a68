/*
 * Localizes the labels of an alliance page list item and shows a count badge.
 */
using UnityEngine;
using SELSAVIO.I18N;
using GKServer;

public class AlliancePageOneItem : ViewListItem
{
	public static string TypeName = "AlliancePageOneItem";
	public override string Type
	{
		get { return TypeName; }
	}

	public UILabel lblAllianceNumber;
		
	public UILabel lblBattle;
	public UILabel lblStore;
	public UILabel lblHelp;

	public UILabel lblResHelp;
	public UILabel lblReinfore;
	public UILabel lblTerriory;
		
	public void Awake()
	{
		lblBattle.text = I18n.T("common.alliancebattles");
		lblStore.text = I18n.T("dialogs.alliancestore.title");
		lblHelp.text = I18n.T("dialogs.alliancehelp.title");
		lblResHelp.text = I18n.T("common.resourcehelp");
		lblReinfore.text = I18n.T("common.reinforce");
		lblTerriory.text = I18n.T("common.allianceterriory");
	}

	/// <summary>
	/// A count of zero or less hides the badge, though its text is still set.
	/// </summary>
	public void ShowAllianceNumber(int num)
	{
		lblAllianceNumber.gameObject.SetActive(num > 0);
		lblAllianceNumber.text = num.ToString();
	}
}
