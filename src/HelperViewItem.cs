/*
 * A row in the helper list. Collapsed, it shows the detail text; expanded, it shows the
 * description, the icon, and either a Goto button or a tip explaining why the helper can't be
 * used. ClickDesc toggles between the two states, while OnClickBody only expands. ClickGoto sends
 * "Goto" up the hierarchy with this row's VO, which reaches HelperView.Goto.
 */
using UnityEngine;
using SELSAVIO.I18N;

public class HelperViewItem : ViewListItem 
{
	public static string TypeName = "HelperViewItem";

	public GameObject desc;
	public UILabel lblDesc;

	public GameObject body;
	public UILabel lblGoto;
	public UITexture ico;
	public UILabel lblBodyDesc;
	public UIButton btnGoto;
	public UILabel lblTips;

	private GKView.HelperVO helpVO;
	public override string Type {
		get {
			return TypeName;
		}
	}
	void Awake()
	{
		lblGoto.text = I18n.T("common.goto");
	}
	public void SetData(GKView.HelperVO vo)
	{
		helpVO = vo;
		lblBodyDesc.text = helpVO.desc;
		lblDesc.text = helpVO.detail;
		// The icon is loaded from a Resources path each time the row is bound.
		ico.mainTexture = Resources.Load<Texture2D>(helpVO.icoPath);

		// Either flag hides the Goto button. When both are set, the limit message takes precedence
		// over the lock message.
		if (helpVO.isLimit || helpVO.isLock)
		{
			btnGoto.gameObject.SetActive(false);
			lblTips.gameObject.SetActive(true);

		}
		else
		{
			btnGoto.gameObject.SetActive(true);
			lblTips.gameObject.SetActive(false);
		}

		if (helpVO.isLimit)
		{
			lblTips.text = I18n.T("dialog.helper.max");
		}
		else if (helpVO.isLock)
		{
			lblTips.text = I18n.T("dialog.helper.lock");
		}
	}
	public void ClickGoto()
	{
		SendMessageUpwards("Goto",helpVO);
	}
	public void ClickDesc()
	{
		if (IsBodyVisible())
		{
			HideBody();
		}
		else
		{
			ShowBody();
		}
	}
	public void OnClickBody()
	{
		if (IsBodyVisible())	return;
		
		ShowBody();
	}
	private void ShowBody()
	{
		desc.gameObject.SetActive(false);
		body.SetActive(true);
	}
	/// <summary>
	/// The detail text is set in SetData and again when the description is shown.
	/// </summary>
	private void HideBody()
	{
		body.SetActive(false);
		desc.gameObject.SetActive(true);
		lblDesc.text = helpVO.detail;
	}
	private bool IsBodyVisible()
	{
		return body.gameObject.activeSelf;
	}
}
