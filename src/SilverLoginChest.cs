/*
 * Extends the bronze chest with a label for the accumulated count, hidden when that count is zero
 * or less.
 */
using System;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;
using UnityEngine;
using Object = System.Object;

public class SilverLoginChest : BronzeLoginChest
{
	public UILabel lblCount;

	public override void Awake ()
	{
		base.Awake ();
	}

	public override void SetData (LoginChestVO chest)
	{
		base.SetData (chest);
		lblCount.gameObject.SetActive (chest.addupCount > 0);
		lblCount.text = I18n.T("common.addup")+": "+ chest.addupCount;
	}
}
