/*
 * Holds the button, label and sprite references for a member's action menu, with no behavior of
 * its own.
 */
using UnityEngine;

public class AllianceMemeberEditPage : MonoBehaviour
{
	public UIButton btnTransfer;
	public UILabel lblTransfer;
	
	public UIButton btnDemote;
	public UILabel lblDemote;
	
	public UIButton btnPromote;
	public UILabel lblPromote;

	public UIButton btnKick;
	public UILabel lblKick;

	public UIButton btnMessage;
	public UILabel lblMessage;

	public UIButton btnLordsInfo;
	public UILabel lblLordsInfo;

	public UIButton btnReject;
	public UILabel lblReject;
	
	public UIButton btnAccept;
	public UILabel lblAccept;

	public UISprite bg;
	public UISprite triangle;
}
