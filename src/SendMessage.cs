/*
 * A text-input popup whose mediator passes a SendMessageVO to SetData. SetData fills the title,
 * length limit, placeholder, current value and button label. OnSend hands the text to the VO's
 * callBack. SetData must have run with a non-null VO before OnSend, since OnSend reads
 * messagevo.callBack.
 */
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using WelveLia;
using GKView;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(SendMessageMediator))]
[ContentID("sendmessage_content")]
public class SendMessage : GKContent {

	public UILabel lblHead;
	public UIInput txtInput;
	public UIButton btnSend;
	public UILabel lblSend;

	private SendMessageVO messagevo;

	public void Awake () {
		this.lblHead.text = I18n.T("common.sendmessage");
		this.lblSend.text = I18n.T("common.send");
	}

	public void Show()
	{
		this.gameObject.SetActive(true);
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	public void SetData(SendMessageVO messageVO)
	{
		if (messageVO != null)
		{
			messagevo = messageVO;
			this.lblHead.text = messageVO.title;

			// A characterLimit of 0 leaves the input's current limit unchanged.
			if (messagevo.characterLimit != 0)
				this.txtInput.characterLimit = messagevo.characterLimit;

			// A null or empty defaultValue, like a null or empty btnLabel below, falls back to a
			// localized default.
			if (string.IsNullOrEmpty(messagevo.defaultValue))
				this.txtInput.defaultText = I18n.T("common.sendmessage.default");
			else
				this.txtInput.defaultText = messageVO.defaultValue;

			this.txtInput.value = messageVO.value;

			if (string.IsNullOrEmpty(messageVO.btnLabel))
				this.lblSend.text = I18n.T("common.send");
			else
				this.lblSend.text = messageVO.btnLabel;
		}
	}

	public void OnSend()
	{
		//禁言状态不执行
		if (PlayerProxy.Instance.CheckIsSilence())
			return;

		// The popup closes through TopWindow only when callBack returns true, so a callback can
		// keep it open, for example to reject the text.
		if (messagevo.callBack(this.txtInput.value))
			TopWindow.instance.Hide();
	}
}
