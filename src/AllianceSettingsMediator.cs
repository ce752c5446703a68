/*
 * Mediator that connects the alliance settings view to AllianceProxy. OnRegister subscribes its
 * handlers to the view's five change events and OnRemove detaches them; OnCreate sets the title
 * and passes the creation data to the view as an AllianceVO. Each handler compares the submitted
 * value with the proxy's current alliance and sends a change request only when it differs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using WelveLia;

public class AllianceSettingsMediator : GKContentMediator {

    public const string NAME = "AllianceSettingsMediator";

    public AllianceSettingsMediator(object viewComponent)
        : base(NAME, viewComponent) {
    }

    public override void OnRegister()
    {
        base.OnRegister();
        AllianceSettings.OnChangeNameHandler += OnChangeNameHandler;
        AllianceSettings.OnChangeTagHandler += OnChangeTagHandler;
        AllianceSettings.OnChangeBadgeHandler += OnChangeBadgeHandler;
        AllianceSettings.OnChangeLanguageHandler += OnChangeLanguageHandler;
        AllianceSettings.OnRecruitmentHandler += OnRecruitmentHandler;
    }

    public override void OnRemove()
    {
        base.OnRemove();
        AllianceSettings.OnChangeNameHandler -= OnChangeNameHandler;
        AllianceSettings.OnChangeTagHandler -= OnChangeTagHandler;
        AllianceSettings.OnChangeBadgeHandler -= OnChangeBadgeHandler;
        AllianceSettings.OnChangeLanguageHandler -= OnChangeLanguageHandler;
        AllianceSettings.OnRecruitmentHandler -= OnRecruitmentHandler;
    }

    protected override void OnCreate(object data)
    {
        base.OnCreate(data);
        SetTitle(I18n.T("dialogs.alliancesettings.title"));
        AllianceSettings.SetData(data as AllianceVO);
    }

    void OnChangeNameHandler(string name)
    {
        // A name change also requires CheckIsSilence to return false.
        if (AllianceProxy.Instance.alliance.Name != name && !PlayerProxy.Instance.CheckIsSilence())
        {
            AllianceProxy.Instance.ChangeAllianceName(name);
        }
    }

    void OnChangeTagHandler(string tag)
    {
        if (AllianceProxy.Instance.alliance.tag != tag)
        {
            AllianceProxy.Instance.ChangeAllianceTag(tag);
        }
    }

    void OnChangeBadgeHandler(string badge)
    {
        // Decodes the submitted string into a badge object before comparing it with the current
        // badge.
        if (AllianceProxy.Instance.alliance.badge != new AllianceBadgeVO(badge))
        {
            AllianceProxy.Instance.ChangeAllianceBadge(badge);
        }
    }

    void OnChangeLanguageHandler(string lan)
    {
        if (AllianceProxy.Instance.alliance.Language != lan)
        {
            AllianceProxy.Instance.ChangeAllianceLanguage(lan);
        }
    }

    void OnRecruitmentHandler(int needCheck)
    {
        // 0 stands for recruitment off and any other value for on; the raw int is forwarded to the
        // proxy unchanged.
        bool check = needCheck == 0 ? false : true;
        if (AllianceProxy.Instance.alliance.recruitment != check)
        {
            AllianceProxy.Instance.ChangeAllianceRecruitment(needCheck);
        }
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        IDictionary<string, Action<INotification>> maps = base.ListNotificationInterests();

        return maps;
    }

    /// <summary>
    /// Casts the view component; yields null if the registered view is not an AllianceSettings.
    /// </summary>
    AllianceSettings AllianceSettings
    {
        get
        {
            return ViewComponent as AllianceSettings;
        }
    }
}
