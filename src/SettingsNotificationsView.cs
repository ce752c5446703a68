/*
 * Shows seven notification switches and keeps them in step with PushNotificationProxy. initData
 * copies the stored values into the toggles and then refreshes every On/Off label pair; each
 * OnClick handler first swaps its labels and then applies the change. The timer switch is written
 * straight to the proxy. The other six go through NetProxy.OnSNSSettings, whose callback resets
 * the toggle from the proxy's snsSwitch array. Positions 0 to 5 of snsSwitch, and the six integer
 * arguments in the same order, stand for world map, alliance, alliance war, resource, social and
 * event.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using UnityEngine;

[ContentID("settings_notifications")]
[SELSAVIO.MVC.Register(typeof(SettingsNotificationsViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SettingsNotificationsView : GKContent
{
    public UIToggle timerToggle;
    public UILabel timerOn;
    public UILabel timerOff;
    public UILabel lblTimerDesc;
    public UILabel lblTimerTitle;

    public UIToggle worldMapToggle;
    public UILabel worldMapOn;
    public UILabel worldMapOff;
    public UILabel lblWorldMapDesc;
    public UILabel lblWorldMapTitle;

    public UIToggle allianceToggle;
    public UILabel allianceOn;
    public UILabel allianceOff;
    public UILabel lblAllianceDesc;
    public UILabel lblAllianceTitle;

    public UIToggle allianceWarToggle;
    public UILabel allianceWarOn;
    public UILabel allianceWarOff;
    public UILabel lblAllianceWarDesc;
    public UILabel lblAllianceWarTitle;

    public UIToggle resourceToggle;
    public UILabel resourceOn;
    public UILabel resourceOff;
    public UILabel lblResourceDesc;
    public UILabel lblResourceTitle;

    public UIToggle socialToggle;
    public UILabel socialOn;
    public UILabel socialOff;
    public UILabel lblSocialDesc;
    public UILabel lblSocialTitle;

    public UIToggle eventToggle;
    public UILabel eventOn;
    public UILabel eventOff;
    public UILabel lblEventDesc;
    public UILabel lblEventTitle;

    /// <summary>
    /// Only the timer On/Off texts are looked up; the other six pairs copy them, so all pairs show
    /// the same words.
    /// </summary>
    void Awake()
    {
        timerOn.text = I18n.T("common.on");
        timerOff.text = I18n.T("common.off");

        lblTimerDesc.text = I18n.T("settings.notifications.timer.desc");
        lblTimerTitle.text = I18n.T("settings.notifications.timer.title");

        worldMapOn.text = timerOn.text;
        worldMapOff.text = timerOff.text;

        lblWorldMapDesc.text = I18n.T("settings.notifications.worldmap.desc");
        lblWorldMapTitle.text = I18n.T("settings.notifications.worldmap.title");

        allianceOn.text = timerOn.text;
        allianceOff.text = timerOff.text;

        lblAllianceDesc.text = I18n.T("settings.notifications.alliance.desc");
        lblAllianceTitle.text = I18n.T("settings.notifications.alliance.title");

        allianceWarOn.text = timerOn.text;
        allianceWarOff.text = timerOff.text;

        lblAllianceWarDesc.text = I18n.T("settings.notifications.alliance_war.desc");
        lblAllianceWarTitle.text = I18n.T("settings.notifications.alliance_war.title");

        resourceOn.text = timerOn.text;
        resourceOff.text = timerOff.text;

        lblResourceDesc.text = I18n.T("settings.notifications.resource.desc");
        lblResourceTitle.text = I18n.T("settings.notifications.resource.title");

        socialOn.text = timerOn.text;
        socialOff.text = timerOff.text;

        lblSocialDesc.text = I18n.T("settings.notifications.social.desc");
        lblSocialTitle.text = I18n.T("settings.notifications.social.title");

        eventOn.text = timerOn.text;
        eventOff.text = timerOff.text;

        lblEventDesc.text = I18n.T("settings.notifications.event.desc");
        lblEventTitle.text = I18n.T("settings.notifications.event.title");
    }

    /// <summary>
    /// snsSwitch must hold at least six entries; an entry counts as on only when it equals 1, so 0
    /// or any other value shows off.
    /// </summary>
    public void initData()
    {
        timerToggle.value = PushNotificationProxy.Instance.isTimerNotification;
        worldMapToggle.value = PushNotificationProxy.Instance.snsSwitch[0] == 1;
        allianceToggle.value = PushNotificationProxy.Instance.snsSwitch[1] == 1;
        allianceWarToggle.value = PushNotificationProxy.Instance.snsSwitch[2] == 1;
        resourceToggle.value = PushNotificationProxy.Instance.snsSwitch[3] == 1;
        socialToggle.value = PushNotificationProxy.Instance.snsSwitch[4] == 1;
        eventToggle.value = PushNotificationProxy.Instance.snsSwitch[5] == 1;

        // Toggles are set first so each set method reads the new value when choosing which label
        // to show.
        setTimer();
        setWorldMap();
        setAlliance();
        setAllianceWar();
        setResource();
        setSocial();
        setEvent();
    }

    /// <summary>
    /// Shows exactly one of the two labels, matching the toggle.
    /// </summary>
    void setTimer()
    {
        timerOn.gameObject.SetActive(timerToggle.value);
        timerOff.gameObject.SetActive(!timerToggle.value);
    }

    /// <summary>
    /// Labels change before the change is applied, so the click shows at once, before any request
    /// callback has run.
    /// </summary>
    public void OnClickTimer()
    {
        setTimer();
        ChangeTimer(timerToggle.value);
    }

    void ChangeTimer(bool toggle)
    {
        // Stored locally on the proxy with no network call, unlike the other six switches.
        PushNotificationProxy.Instance.isTimerNotification = timerToggle.value;
    }

    void setWorldMap()
    {
        worldMapOn.gameObject.SetActive(worldMapToggle.value);
        worldMapOff.gameObject.SetActive(!worldMapToggle.value);
    }

    public void OnClickWorldMap()
    {
        setWorldMap();
        ChangeWorldMap();
    }

    void ChangeWorldMap()
    {
        // Sends this switch as 1 or 0 in the first position and -1 in the other five. The callback
        // compares this with null through Unity's equality, which is true for a destroyed
        // component, so it only touches the toggle while the view still exists. It then sets the
        // toggle to whatever snsSwitch[0] holds after the request.
        NetProxy.Instance.OnSNSSettings(string.Empty, worldMapToggle.value ? 1 : 0, -1, -1, -1, -1, -1, () => {
            if (this != null && null != worldMapToggle) {
                worldMapToggle.value = PushNotificationProxy.Instance.snsSwitch[0] == 1;
            }
        });
    }

    void setAlliance()
    {
        allianceOn.gameObject.SetActive(allianceToggle.value);
        allianceOff.gameObject.SetActive(!allianceToggle.value);
    }

    public void OnClickAlliance()
    {
        setAlliance();
        ChangeAlliance();
    }

    void ChangeAlliance()
    {
        // Same pattern as ChangeWorldMap, with the value in the second position and the result
        // read back from snsSwitch[1].
        NetProxy.Instance.OnSNSSettings(string.Empty, -1, allianceToggle.value ? 1 : 0, -1, -1, -1, -1, () => 
        {
            if (this != null && null != allianceToggle)
            {
                allianceToggle.value = PushNotificationProxy.Instance.snsSwitch[1] == 1;
            }
        });
    }

    void setAllianceWar()
    {
        allianceWarOn.gameObject.SetActive(allianceWarToggle.value);
        allianceWarOff.gameObject.SetActive(!allianceWarToggle.value);
    }

    public void OnClickAllianceWar()
    {
        setAllianceWar();
        ChangeAllianceWar();
    }

    void ChangeAllianceWar()
    {
        // Third position, read back from snsSwitch[2].
        NetProxy.Instance.OnSNSSettings(string.Empty, -1, -1, allianceWarToggle.value ? 1 : 0, -1, -1, -1, () => 
        {
            if (this != null && null != allianceWarToggle)
            {
                allianceWarToggle.value = PushNotificationProxy.Instance.snsSwitch[2] == 1;
            }
        });
    }

    void setResource()
    {
        resourceOn.gameObject.SetActive(resourceToggle.value);
        resourceOff.gameObject.SetActive(!resourceToggle.value);
    }

    public void OnClickResource()
    {
        setResource();
        ChangeResource();
    }

    void ChangeResource()
    {
        // Fourth position, read back from snsSwitch[3].
        NetProxy.Instance.OnSNSSettings(string.Empty, -1, -1, -1, resourceToggle.value ? 1 : 0, -1, -1, () => 
        {
            if (this != null && null != resourceToggle)
            {
                resourceToggle.value = PushNotificationProxy.Instance.snsSwitch[3] == 1;
            }

            // This runs outside the view check. When the stored resource switch is 1, the
            // collect-resource notification is added even if the view was destroyed meanwhile.
            if (PushNotificationProxy.Instance.snsSwitch[3] == 1)
            {
                PushNotificationProxy.Instance.AddCollectResourceNotification();
            }
        });
    }

    void setSocial()
    {
        socialOn.gameObject.SetActive(socialToggle.value);
        socialOff.gameObject.SetActive(!socialToggle.value);
    }

    public void OnClickSocial()
    {
        setSocial();
        ChangeSocial();
    }

    void ChangeSocial()
    {
        // Fifth position, read back from snsSwitch[4].
        NetProxy.Instance.OnSNSSettings(string.Empty, -1, -1, -1, -1, socialToggle.value ? 1 : 0, -1, () => {
            if (this != null && null != socialToggle)
            {
                socialToggle.value = PushNotificationProxy.Instance.snsSwitch[4] == 1;
            }
        });
    }

    void setEvent()
    {
        eventOn.gameObject.SetActive(eventToggle.value);
        eventOff.gameObject.SetActive(!eventToggle.value);
    }

    public void OnClickEvent()
    {
        setEvent();
        ChangeEvent();
    }

    void ChangeEvent()
    {
        // Sixth position, read back from snsSwitch[5].
        NetProxy.Instance.OnSNSSettings(string.Empty, -1, -1, -1, -1, -1, eventToggle.value ? 1 : 0, () => 
        {
            if (this != null && null != eventToggle) {
                eventToggle.value = PushNotificationProxy.Instance.snsSwitch[5] == 1;
            }
        });
    }
}
