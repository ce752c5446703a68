/*
 * Localizes an alliance page's action buttons and shows the ones matching the player's rank. Awake
 * saves each button's starting position as a slot, and SetData fills those slots from the top with
 * only the visible buttons.
 */
using UnityEngine;
using SELSAVIO.I18N;
using WelveLia;

public class AlliancePageTwoItem : ViewListItem
{
	public static string TypeName = "AlliancePageTwoItem";
	public override string Type
	{
		get { return TypeName; }
	}
	
	public UILabel lblSettings;
	public UILabel lblInvites;
	public UILabel lblBlock;
	public UILabel lblRank;
	public UILabel lblQuit;
	public UIButton btnSettings;
	public UIButton btnInvites;
	public UIButton btnBlock;
	public UIButton btnRank;
	public UIButton btnQuit;

	private Vector3 settingPos;
	private Vector3 sendPos;
	private Vector3 blockPos;
	private Vector3 rankPos;
	private Vector3 quitPos;

	/// <summary>
	/// The positions saved here are reused by every later SetData call, so they must be read before
	/// any move.
	/// </summary>
	public void Awake()
	{
		lblSettings.text = I18n.T("common.alliancesettings");
		lblInvites.text = I18n.T("common.sendinvites");
		lblBlock.text = I18n.T("common.manageblock");
		lblRank.text = I18n.T("common.viewrank");
		lblQuit.text = I18n.T("common.quit");

		settingPos = btnSettings.transform.localPosition;
		sendPos = btnInvites.transform.localPosition;
		blockPos = btnBlock.transform.localPosition;
		rankPos = btnRank.transform.localPosition;
		quitPos = btnQuit.transform.localPosition;
	}

	public void SetData(AlliancePosition position)
	{
		// For R5 the quit button reads disband instead.
		lblQuit.text = position == AlliancePosition.R5 ? I18n.T("common.disband") : I18n.T("common.quit"); 

		if (position == AlliancePosition.R5)
		{
			btnSettings.gameObject.SetActive(true);
			btnInvites.gameObject.SetActive(true);
			btnBlock.gameObject.SetActive(true);
			btnRank.gameObject.SetActive(true);
			btnQuit.gameObject.SetActive(true);

			// Every shown button returns to its own saved slot, whatever rank was shown before.
			btnInvites.transform.localPosition = sendPos;
			btnBlock.transform.localPosition = blockPos;
			btnRank.transform.localPosition = rankPos;
			btnQuit.transform.localPosition = quitPos;
		} else if (position == AlliancePosition.R4){
			btnSettings.gameObject.SetActive(false);
			btnInvites.gameObject.SetActive(true);
			btnBlock.gameObject.SetActive(true);
			btnRank.gameObject.SetActive(true);
			btnQuit.gameObject.SetActive(true);

			// Settings is hidden, so each shown button moves up one slot, invites taking the
			// settings slot and quit taking the rank slot.
			btnInvites.transform.localPosition = settingPos;
			btnBlock.transform.localPosition = sendPos;
			btnRank.transform.localPosition = blockPos;
			btnQuit.transform.localPosition = rankPos;
		} else {
			// Any rank below R4 keeps only rank and quit, placed in the first two slots.
			btnSettings.gameObject.SetActive(false);
			btnInvites.gameObject.SetActive(false);
			btnBlock.gameObject.SetActive(false);
			btnRank.gameObject.SetActive(true);
			btnQuit.gameObject.SetActive(true);

			btnRank.transform.localPosition = settingPos;
			btnQuit.transform.localPosition = sendPos;
		}
	}
}
