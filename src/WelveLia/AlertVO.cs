/*
 * Bundles the text, buttons and callbacks for one alert. flag is a bit mask read with the *_BIT
 * constants, and its default of 2 equals CONFIRM_BIT. An empty confirm label is replaced with the
 * localized common.ok text, while an empty cancel label is kept as given.
 */
using System;
using SELSAVIO;
using SELSAVIO.I18N;


namespace WelveLia
{
    public class AlertVO : WelveLiaVO
	{
		public const int NO_BUTTON_BIT = 0x0001;
		public const int CONFIRM_BIT = 0x0002;
		public const int CANCEL_BIT = 0x0004;	
	
		public int flag;
		public string title;
		public string desc;
		public string confirmLabel;
		public string cancelLabel;
		public Action confirmCallBack = null;
		public Action cancelCallback = null;
		public ALERT_LEVEL level;
		public NGUIText.Alignment alignment;
		
		public AlertVO(
			string desc,
			string title = "",
			ALERT_LEVEL alertLevel = ALERT_LEVEL.NOTICE,
			int flag = 2,
			string confirmLabel = "",
			Action confirmCallback = null,
			Action cancelCallback = null,
			string cancelLabel = "",
			NGUIText.Alignment alignment = NGUIText.Alignment.Center
		)
		{
			this.desc = desc;
			this.title = title;
			this.flag = flag;
            this.confirmLabel = string.IsNullOrEmpty(confirmLabel) ? I18n.T("common.ok") : confirmLabel;
			this.cancelLabel = cancelLabel;
			this.confirmCallBack = confirmCallback;
			this.cancelCallback = cancelCallback;
			this.level = alertLevel;
			this.alignment = alignment;
		}
	}
}
