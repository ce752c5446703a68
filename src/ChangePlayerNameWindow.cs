/*
 * Rename window built on GetAndUseItemWindow: initData shows a localized hint, and both use paths
 * trim the typed name, send it to the server only if PlayerProxy accepts it, and then hide the
 * QuickWindow.
 */
using System;
using UnityEngine;

/**
 * @brief 改名item
 */
[ContentIDAttribute("player_changename_content")]
[SELSAVIO.MVC.RegisterAttribute (typeof(ChangePlayerNameWindowMediator))]
[RequireComponent (typeof(__RegisterMediator))]
public class ChangePlayerNameWindow : GetAndUseItemWindow
{
	public UIInput input;
	public UILabel inputText;
	
	public override void initData (GetAndUseItemData itemData)
	{
		base.initData (itemData);
		inputText.text = SELSAVIO.I18N.I18n.T ("input.name.notice");
	}

	public void onInputSubmit()
	{
	}

	public override void onClickUse()
	{
		// A silenced player leaves the direct use path without sending anything.
		if(PlayerProxy.Instance.CheckIsSilence())
		{
			return;
		}
		// Trimming happens before validation, so surrounding spaces never reach the server.
		string name = input.value.Trim();
		if(PlayerProxy.Instance.VerifyPlayerName(name))
		{
			NetProxy.Instance.OnChangePlayerName(name,0);
			QuickWindow.instance.Hide();
		}
	}

	public override void onClickGetUse()
	{
		string name = input.value.Trim();
		if(PlayerProxy.Instance.VerifyPlayerName(name))
		{
			// The second argument is the gold cost parsed from goldNumber's text, where the direct
			// path passes 0; Convert.ToInt32 throws if that text is not an integer.
			NetProxy.Instance.OnChangePlayerName(name,Convert.ToInt32(goldNumber.text));
			QuickWindow.instance.Hide();
		}
	}
}
