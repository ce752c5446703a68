/*
 * Loads music, sound and adviser preferences from PlayerPrefs, hands them to the options view, and
 * stores each change the view reports. Music and sound changes also mute or unmute a SoundManager
 * channel; an adviser change is only saved.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SettingsOptionsViewMediator : GKContentMediator
{
    new public const string NAME = "SettingsOptionsViewMediator";

    public SettingsOptionsViewMediator(object viewComponent) : base(NAME, viewComponent) { }

    /// <summary>
    /// Called when the Mediator is registered
    /// </summary>
    public override void OnRegister()
    {
        base.OnRegister();

        // Subscribed here and removed in OnRemove in matching pairs, so a removed mediator no
        // longer receives the view's events.
        SettingsOptionsView.OnChangeMusicHandler += ChangeMusic;
        SettingsOptionsView.OnChnageSoundHandler += ChangeSound;
        SettingsOptionsView.OnChangeAdviserHandler += ChangeAdviser;
    }

    /// <summary>
    /// Called when the Mediator is removed.
    /// </summary>
    public override void OnRemove()
    {
        base.OnRemove();

        SettingsOptionsView.OnChangeMusicHandler -= ChangeMusic;
        SettingsOptionsView.OnChnageSoundHandler -= ChangeSound;
        SettingsOptionsView.OnChangeAdviserHandler -= ChangeAdviser;
    }

    protected override void OnCreate(object data)
    {
        // Defaults are on, so a key that has never been saved shows its switch enabled.
        bool _music = true;
        bool _sound = true;
        bool _adviser = true;

        if (PlayerPrefs.HasKey("music_toggle"))
        {
            // Convert.ToBoolean turns any nonzero int into true; the Change methods below save
            // only 1 or 0.
            _music = System.Convert.ToBoolean(PlayerPrefs.GetInt(("music_toggle")));
        }

        if (PlayerPrefs.HasKey("sound_toggle"))
        {
            _sound = System.Convert.ToBoolean(PlayerPrefs.GetInt("sound_toggle"));
        }

        if (PlayerPrefs.HasKey("adviser_toggle"))
        {
            _adviser = System.Convert.ToBoolean(PlayerPrefs.GetInt("adviser_toggle"));
        }

        SettingsOptionsView.initData(_music, _sound, _adviser);
    }

    void ChangeMusic(bool toggle)
    {
        PlayerPrefs.SetInt("music_toggle", toggle ? 1 : 0);
        // Mute is the inverse of the toggle: switching music off (false) mutes the "bgm" channel.
        SoundManager.Instance.SetChannelMuteStatus("bgm", !toggle);
    }

    void ChangeSound(bool toggle)
    {
        PlayerPrefs.SetInt("sound_toggle", toggle ? 1 : 0);
        // Sound effects use the "switch" channel, which is muted when the toggle is off.
        SoundManager.Instance.SetChannelMuteStatus("switch", !toggle);
    }

    void ChangeAdviser(bool toggle)
    {
        PlayerPrefs.SetInt("adviser_toggle", toggle ? 1 : 0);
    }

    public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        var dic = new Dictionary<string, System.Action<SELSAVIO.MVC.INotification>>();
        return dic;
    }

    public SettingsOptionsView SettingsOptionsView { get { return (ViewComponent as SettingsOptionsView); } }
}
