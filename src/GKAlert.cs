/*
 * Shows a modal alert. SetData applies the text and a background or mask setting chosen by alert
 * level. It also enlarges the window for long text and places zero, one or two buttons from the
 * flag bits. OnOK and OnCancel close the window before running the matching callback. The static
 * Show builds the alert data and asks the frame manager to open the "alert" content.
 */
using System;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;

[RequireComponent(typeof(__RegisterMediator)), ContentID("alert"), Register(typeof(GKAlertMediator))]
public class GKAlert : GKContent
{
	public const int LINE_3_HEIGHT = 84;
	public static class BUTTON { public const int RIGHT = WelveLia.AlertVO.CONFIRM_BIT; }
	public static class AlertType { public const int CONFIRM_CANCEL = WelveLia.AlertVO.CONFIRM_BIT | WelveLia.AlertVO.CANCEL_BIT; }

	public UILabel lblContent;

	public UILabel lblOK;

	public UILabel lblCancel;

	public UIButton btnOk;

	public UIButton btnCanel;

	private WelveLia.AlertVO vo;

	public UIScrollView scroll;

	public void SetData(WelveLia.AlertVO vo)
	{
		this.vo = vo;
		this.lblContent.text = vo.desc;
		this.lblOK.text = vo.confirmLabel;
		this.lblCancel.text = vo.cancelLabel;
		switch (vo.level)
		{
		case WelveLia.ALERT_LEVEL.NOTICE:
			base.window.bg.bg.spriteName = "alert_bg";
			break;
		case WelveLia.ALERT_LEVEL.WARNING:
			base.window.bg.bg.spriteName = "alert_bg_red";
			break;
		case WelveLia.ALERT_LEVEL.CRASH:
			base.window.ChangeMaskClickEvent(false);
			break;
		}
		// Default button row position for short content; the branch below replaces it for taller
		// content.
		int buttonY = -175;
		int buttonXShift = 0;
		// Content taller than LINE_3_HEIGHT enlarges the window and scrolls the text inside a
		// 460x170 area; buttons move down 30 and right 5.
		if (this.lblContent.height > LINE_3_HEIGHT)
		{
			base.window.AdjustSize(550, 300);
			this.lblContent.width = 460;
			this.scroll.panel.SetRect(0f, 0f, 460f, 170f);
			buttonY = -205;
			buttonXShift = 5;
			base.window.head.lblTitle.gameObject.transform.localPosition = new Vector3(5f, 30f, 0f);
		}
		// CONFIRM_BIT shows OK; CANCEL_BIT adds Cancel beside it, otherwise OK is centred. Without CONFIRM_BIT
		// no buttons show at all.
		if (Convert.ToBoolean(vo.flag & WelveLia.AlertVO.CONFIRM_BIT))
		{
			this.btnOk.gameObject.SetActive(true);
			if (Convert.ToBoolean(vo.flag & WelveLia.AlertVO.CANCEL_BIT))
			{
				this.btnCanel.gameObject.SetActive(true);
				// With two buttons, OK sits at x 110 and Cancel at 310; a lone OK sits at 210,
				// between them.
				this.btnOk.transform.localPosition = new Vector3(110 + buttonXShift, buttonY, 0f);
				this.btnCanel.transform.localPosition = new Vector3(310 + buttonXShift, buttonY, 0f);
			}
			else
			{
				this.btnOk.transform.localPosition = new Vector3(210 + buttonXShift, buttonY, 0f);
				this.btnCanel.gameObject.SetActive(false);
			}
		}
		else
		{
			this.btnOk.gameObject.SetActive(false);
			this.btnCanel.gameObject.SetActive(false);
		}
		this.lblContent.alignment = vo.alignment;
	}

	public void OnOK()
	{
		// The window closes first, then the callback runs.
		base.window.OnClose();
		if (this.vo.confirmCallBack != null)
		{
			this.vo.confirmCallBack();
		}
	}

	public void OnCancel()
	{
		base.window.OnClose();
		if (this.vo.cancelCallback != null)
		{
			this.vo.cancelCallback();
		}
	}

	public static void Show(string content, string title = "", WelveLia.ALERT_LEVEL level = WelveLia.ALERT_LEVEL.NOTICE, int flag = WelveLia.AlertVO.CONFIRM_BIT, string confirmLabel = "", Action confirmCallback = null, Action cancelCallback = null, string cancelLabel = "", NGUIText.Alignment alignment = NGUIText.Alignment.Center)
	{
		// Callbacks are wrapped in delegates that check for null, so an alert built here always
		// has non-null callbacks.
		GKFrameManager.Instance.Show("alert", "alert", new WelveLia.AlertVO(content, title, level, flag, confirmLabel, delegate
		{
			if (confirmCallback != null)
			{
				confirmCallback();
			}
		}, delegate
		{
			if (cancelCallback != null)
			{
				cancelCallback();
			}
		}, cancelLabel, alignment), "npcwindow");
	}
}
