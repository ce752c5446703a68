/*
 * Sets the dialog title and passes the payload to FTEMapAlert.SetData when the content is created.
 */
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO;
using SELSAVIO.I18N;
using WelveLia;

public class FTEMapAlertMediator : GKContentMediator {

	public const string NAME = "FTEMapAlertMediator";

	// =======================================  life cycle  =======================================
	public FTEMapAlertMediator(object viewComponent)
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
        // The payload must be a MapCellVO; any other value becomes null here.
        MapCellVO mapCell = data as MapCellVO;
        SetTitle(I18n.T("dialogs.mapresource.title"));
        FTEMapAlert.SetData(mapCell);
	}

    private FTEMapAlert FTEMapAlert
	{
        get { return ViewComponent as FTEMapAlert; }
	}
}
