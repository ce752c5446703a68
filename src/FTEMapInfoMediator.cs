/*
 * Titles the intro dialog and opens FTEMapInfo, treating a payload that converts to 0 as the first
 * showing.
 */
using UnityEngine;
using System;
using SELSAVIO.MVC;
using SELSAVIO;
using SELSAVIO.I18N;

public class FTEMapInfoMediator : GKContentMediator {

	public const string NAME = "FTEMapInfoMediator";

	// =======================================  life cycle  =======================================
	public FTEMapInfoMediator(object viewComponent)
            : base(NAME, viewComponent)
	{
	}

	public override void OnRegister ()
	{
		base.OnRegister ();
	}

	public override void OnRemove ()
	{
		base.OnRemove ();
	}

	protected override void OnCreate (object data)
	{
        SetTitle(I18n.T("dialogs.ftemap.title"));
        // Convert.ToInt32 returns 0 for a null payload, so a null payload also counts as the first
        // showing.
        FTEMapInfo.SetData(System.Convert.ToInt32(data) == 0);
	}

    private FTEMapInfo FTEMapInfo
	{
        get { return ViewComponent as FTEMapInfo; }
	}
}
