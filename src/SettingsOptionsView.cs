/*
 * Shows music, sound and adviser switches with On/Off labels. The mediator supplies the starting
 * values through initData. Each click updates that switch's label pair and then raises its event
 * with the new value, leaving storing and applying the value to whoever subscribed. The title is
 * written straight into the window header here.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using UnityEngine;

[ContentID("settings_options_content")]
[SELSAVIO.MVC.Register(typeof(SettingsOptionsViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SettingsOptionsView : GKContent
{
    /// <summary>
    /// Each event carries the toggle's value after the click and is raised only when a handler is
    /// attached.
    /// </summary>
    public event System.Action<bool> OnChangeMusicHandler;
    public event System.Action<bool> OnChnageSoundHandler;
    public event System.Action<bool> OnChangeAdviserHandler;

    public UIToggle music;
    public UIToggle sound;

    public UILabel musicOn;
    public UILabel musicOff;

    public UILabel soundOn;
    public UILabel soundOff;

    public UILabel lblMusic;
    public UILabel lblSound;
    public UILabel lblSoundTitle;

    public UIToggle adviser;

    public UILabel adviserLabel;
    public UILabel adviserDesc;
    public UILabel adviserOn;
    public UILabel adviserOff;


    void Awake()
    {
        musicOn.text = I18n.T("common.on");
        musicOff.text = I18n.T("common.off");

        soundOn.text = I18n.T("common.on");
        soundOff.text = I18n.T("common.off");

        lblMusic.text = I18n.T("common.music");
        lblSound.text = I18n.T("common.sound");
        lblSoundTitle.text = I18n.T("settings.options.sound");

        adviserLabel.text = I18n.T("settings.options.adviser");
        adviserDesc.text = I18n.T("common.adviser.tips");
        adviserOn.text = I18n.T("common.on");
        adviserOff.text = I18n.T("common.off");
    }

    /// <summary>
    /// Toggles are set before the set methods run, since those read value to pick which label to
    /// show.
    /// </summary>
    public void initData(bool _music, bool _sound, bool _adviser)
    {
        window.head.lblTitle.text = I18n.T("settings.options");

        music.value = _music;
        sound.value = _sound;

        adviser.value = _adviser;
        setMusic();
        setSound();
        setAdviser();
    }

    public void OnClickFolder()
    {
    }

    void setMusic()
    {
        musicOn.gameObject.SetActive(music.value);
        musicOff.gameObject.SetActive(!music.value);
    }

    void setSound()
    {
        soundOn.gameObject.SetActive(sound.value);
        soundOff.gameObject.SetActive(!sound.value);
    }

    void setAdviser()
    {
        adviserOn.gameObject.SetActive(adviser.value);
        adviserOff.gameObject.SetActive(!adviser.value);
    }

    /// <summary>
    /// Labels first, then the event, so the shown state changes even with no subscriber.
    /// </summary>
    public void OnClickMusic()
    {
        setMusic();
        if (null != OnChangeMusicHandler)
        {
            OnChangeMusicHandler(music.value);
        }
    }

    public void OnClickSound()
    {
        setSound();
        if (null != OnChnageSoundHandler)
        {
            OnChnageSoundHandler(sound.value);
        }
    }

    public void OnClickAdviser()
    {
        setAdviser();
        if (null != OnChangeAdviserHandler)
        {
            OnChangeAdviserHandler(adviser.value);
        }
    }

}
