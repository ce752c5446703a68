/*
 * Mediator for the create-alliance form. It subscribes to the view's create callback and sends the
 * request through AllianceProxy. On success it closes this dialog and opens the alliance dialog
 * for the player's alliance id. It also rechecks eligibility whenever a building update
 * notification arrives.
 */
using SELSAVIO;
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N.I18n;

public class CreateAllianceMediator : GKContentMediator {
	public const string NAME = "CreateAllianceMediator";
	
	public CreateAllianceMediator(object viewComponent) : base(NAME, viewComponent) {

	}

	public override void OnRegister() {
		base.OnRegister();
		// OnRemove removes this subscription, so re-registering does not add a second call.
		CreateAlliance.OnCreateHandler+=CreateHandler;
	}
	
	public override void OnRemove() {
		base.OnRemove();
		CreateAlliance.OnCreateHandler-=CreateHandler;
	}

	protected override void OnCreate(object data) {
        base.OnCreate(data);
        SetTitle(I18N.T("dialogs.createalliance.title"));
		CreateAlliance.SetData();
	}

	void CreateHandler(string name,string tag,string lang,string badge) {
        // The callback runs after the request completes, and allianceID is read from PlayerProxy
        // at that point.
        AllianceProxy.Instance.CreateAlliance(name, tag, lang, badge, () => {
            GKFrameManager.Instance.Hide("create_alliance_dialog");
            Dictionary<string,object> param = new Dictionary<string, object>();
            param["id"] = PlayerProxy.Instance.allianceID;
            param["from"] = (int)Constants.AllianceFrom.Creat;
            GKFrameManager.Instance.Show("alliance_dialog","alliance_dialog",param,"popbigwindow");
        });
	}

    public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
        // Adds to the base mappings rather than replacing them.
        IDictionary<string, Action<INotification>> mappings = base.ListNotificationInterests();
        mappings.Add("UpdateBuildingNotication", UpdateBuilding);
        return mappings;
    }

    void UpdateBuilding(INotification obj) {
        CreateAlliance.CheckCreate();
    }

	public CreateAlliance CreateAlliance {
		get {
			return ViewComponent as CreateAlliance;
		}
	}
}
