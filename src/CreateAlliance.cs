/*
 * Create-alliance form. Awake sets localized texts and hooks the three-column badge picker.
 * SetData fills the language popup from every LanguageConstants name, seeds a random badge and
 * checks eligibility. Picker selections change the border, decoration or icon of the shared
 * badgeVO and redraw the badge. OnCreateAlliance trims and validates the name and tag, then passes
 * name, tag, language and encoded badge to OnCreateHandler.
 */
using UnityEngine;
using SELSAVIO;
using System.Collections.Generic;
using System;
using GKServer;
using I18N = SELSAVIO.I18N.I18n;


[RequireComponent(typeof(__RegisterMediator))]
[ContentID("create_alliance")]
[SELSAVIO.MVC.Register(typeof(CreateAllianceMediator))]
public class CreateAlliance : GKContent {
    public Action<string, string, string, string> OnCreateHandler;
	public UILabel lblName;
	public UIInput txtName;
	public UILabel lblTag;
	public UIInput txtTag;
	public UILabel lblLan;
	public UIPopupList popup;
	public UILabel lblCreate;
	public UIButton btnCreate;
	public UILabel lblWarning;
	public AllianceBadge badge;
	public DataPickerList picker;
	private WelveLia.AllianceBadgeVO badgeVO;
	public void Awake() {
		lblName.text = I18N.T("common.name");
        txtName.defaultText = I18N.T("common.verfiystr", new Dictionary<string, object> { 
            {"num0",3},{"num1",20}
        });
		lblTag.text = I18N.T("common.tag");
        txtTag.defaultText = I18N.T("common.limitstr", new Dictionary<string, object> {
            {"limit",3}
        });
		lblLan.text = I18N.T("common.primarylan");
		lblCreate.text = I18N.T("common.create");
		lblWarning.text = I18N.T("dialogs.createalliance.tip");
		// The button starts disabled; CheckCreate enables it once the castle requirement is met.
		Utils.disabledButton(btnCreate);
		picker.OnLeftSelect += Picker_OnLeftSelect;
		picker.OnRightSelect += Picker_OnRightSelect;
		picker.OnMidSelect += Picker_OnMidSelect;
	}
		
	public void SetData() {
		popup.Clear();
		// Each popup item shows the escaped language text but stores the enum name as its data,
		// and that name is what gets sent.
		string[] names=Enum.GetNames(typeof(LanguageConstants));
		foreach(string name in names ) {
			popup.AddItem(LanguageManager.GetEscapeLang(name),name);
		}
		badgeVO=WelveLia.AllianceBadgeVO.Random();
		badge.SetBadge(badgeVO);
		picker.SetData(badgeVO);
        CheckCreate();
    }
    public void CheckCreate() {
        // Creation requires a castle level of 5 or more; at level 4, for example, the warning
        // shows and the button stays disabled.
        bool enbuildingLev = CityProxy.Instance.City.getCastleBuilding().level >= 5;
        lblWarning.gameObject.SetActive(!enbuildingLev);
        if (enbuildingLev ) {
            Utils.enabledButton(btnCreate);
        }
        else {
            Utils.disabledButton(btnCreate);
        }
    }

	/// <summary>
	/// The picker callbacks modify badgeVO, so SetData must have run first to create it.
	/// </summary>
	private void Picker_OnLeftSelect(int index) {
		badgeVO.border=index;
		badge.SetBadge(badgeVO);
	}
	
	private void Picker_OnMidSelect(int index) {
		badgeVO.deco=index;
		badge.SetBadge(badgeVO);
	}
	
	private void Picker_OnRightSelect(int index) {
		badgeVO.ico=index;
		badge.SetBadge(badgeVO);
	}
	
	public void OnCreateAlliance() {
		string an=txtName.value.Trim();
		string at=txtTag.value.Trim();
		// Both checks must pass; on failure nothing is sent from here.
		if (AllianceProxy.Instance.VerifyAllianceName(an) &&
		   AllianceProxy.Instance.VerifyAllianceTag(at)) {
			string lang=popup.data.ToString();
			string badge=badgeVO.Encode();
			if(OnCreateHandler !=null) {
				OnCreateHandler(an,at,lang,badge);
			}
		}
	}
}
