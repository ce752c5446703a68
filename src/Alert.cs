/*
 * Fills a dialog's title, body and button captions from an AlertInfo and passes OK and Cancel
 * clicks to that AlertInfo's callbacks. setData has to run before either click handler, because
 * both handlers read the stored info and would throw on a null reference otherwise. The flag bits
 * decide which buttons are shown and where they sit.
 */
using System;
using UnityEngine;

public class Alert : MonoBehaviour
{
	public UILabel lblTitle;
	public UILabel lblContent;
	public UILabel lblOK;
	public UILabel lblCancel;
	public UIButton btnOk;
	public UIButton btnCanel;
    public Action confirmCallBack;
    public Action cancelCallback;
	public UISprite red;
	public UISprite normal;

	AlertInfo info;
	/// <summary>
	/// Raises the OK event.
	/// </summary>

	public void OnOK ()
	{
        // A null callback makes the click do nothing.
        if (info.confirmCallBack != null)
        {
            info.confirmCallBack();
        }
	}

	/// <summary>
	/// Raises the cancel event.
	/// </summary>
	public void OnCancel ()
	{
		if (info.cancelCallback != null) {
			info.cancelCallback ();
		}
	}



	public void setData (AlertInfo vo)
	{

		info = vo;
		lblTitle.text = vo.title;
		lblContent.text = vo.desc;
		lblOK.text = vo.confirmLabel;
		lblCancel.text = vo.cancelLabel;
		// Without CONFIRM_BIT, neither button's visibility is changed, so they keep their previous
		// state.
		if (Convert.ToBoolean (vo.flag & AlertInfo.CONFIRM_BIT) == true) {
			btnOk.gameObject.SetActive(true);
			// Example: flag 6 (CONFIRM_BIT | CANCEL_BIT) shows both buttons, OK at x 150 and
			// Cancel at x 380; flag 2 shows only OK, moved to x 260.
			if (Convert.ToBoolean (vo.flag & AlertInfo.CANCEL_BIT) == true) {
				btnCanel.gameObject.SetActive (true);
				btnOk.transform.localPosition = new Vector3 (150, -200, 0);
				btnCanel.transform.localPosition = new Vector3 (380, -200, 0);
			} else {
				btnOk.transform.localPosition = new Vector3 (260, -200, 0);
				btnCanel.gameObject.SetActive (false);
			}
		}

		
	}
}



/// <summary>
/// Plain data for one alert. flag is a bit set of the _BIT constants, and the defaults give the
/// title Alert with only a confirm button (flag 2).
/// </summary>
public class AlertInfo
{
	public const int NO_BUTTON_BIT = 1;
	public const int CONFIRM_BIT = 2;
	public const int CANCEL_BIT = 4;
	public int flag;
	public string confirmLabel;
	public string cancelLabel;
	public string desc;
	public string title;
	public Action confirmCallBack;
	public Action cancelCallback;
	public AlertInfo (string title = "Alert", string desc = "", int flag = CONFIRM_BIT, string confirmLabel = "", Action confirmCallback = null, Action cancelCallback = null, string cancelLabel = "")
	{
		this.title = title;
		this.desc = desc;
		this.flag = flag;
		this.confirmLabel = confirmLabel;
		this.cancelLabel = cancelLabel;
		this.confirmCallBack = confirmCallback;
		this.cancelCallback = cancelCallback;
	}
}
