/*
 * Lets the player pick a game language from a row of buttons and apply it. Each button's
 * GameObject name is a language enum name: Awake labels each button, InitView moves the highlight
 * to the current language's button, and OnClickLanguage records the clicked name and moves the
 * highlight there. SetSaveState enables saving only when that name differs from the current
 * language. OnSwitch applies the choice and raises OnSwitchLanguageHandler, which the mediator
 * subscribes to.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using UnityEngine;

[ContentID("settings_language")]
[SELSAVIO.MVC.Register(typeof(SettingsLanguageViewMediatoer))]
[RequireComponent(typeof(__RegisterMediator))]
public class SettingsLanguageView : GKContent
{
    public System.Action OnSwitchLanguageHandler;

    public UIToggle translation;
    public UILabel lblTranslation;

    public UISprite select_effect;
    public GameObject buttons;

    public UILabel lblOn;
    public UILabel lblOff;

    public UILabel lblSave;
    public UIButton btnSave;

    /// <summary>
    /// Name of the last clicked language button; it stays null until a click, and OnSwitch treats
    /// null as no change.
    /// </summary>
    private string selected_language;

    void Awake()
    {
        lblTranslation.text = I18n.T("common.autotranslation");
        lblOn.text = I18n.T("common.on");
        lblOff.text = I18n.T("common.off");

        lblSave.text = I18n.T("common.save");

        var btns = buttons.GetComponentsInChildren<UIButton>();
        if (btns != null)
        {
            UILabel lbl;
            for (int i = 0; i < btns.Length; i++)
            {
                lbl = btns[i].GetComponentInChildren<UILabel>();
                lbl.text = LanguageManager.GetEscapeLang(btns[i].name);
            }
        }
    }

    public void InitView()
    {
        // Buttons are found by name, so a language with no matching child leaves the highlight
        // where it was.
        var trans = buttons.transform.Find(LanguageManager.currentLanguage.ToString());
        if (null != trans)
        {
            select_effect.transform.localPosition = trans.transform.localPosition;
        }

        SetToggle();

        Utils.disabledButton(btnSave);
    }

    public void OnClickToggle()
    {
        SetToggle();
    }

    public void OnClickLanguage(GameObject obj)
    {
        if (null != obj) {
            selected_language = obj.name;
        }
        
        SetSaveState();

        select_effect.transform.localPosition = obj.transform.localPosition;
    }

    void SetSaveState()
    {
        // Save is disabled when the selection equals the current language and enabled otherwise.
        bool needSave = selected_language == LanguageManager.currentLanguage.ToString();
        if (needSave) {
            Utils.disabledButton(btnSave);
        } else {
            Utils.enabledButton(btnSave);
        }
    }

    void SetToggle()
    {
        lblOn.gameObject.SetActive(translation.value);
        lblOff.gameObject.SetActive(!translation.value);
    }

    public void OnSwitch()
    {
        var currentLang = LanguageManager.currentLanguage.ToString();
        if (string.IsNullOrEmpty(selected_language) || currentLang == selected_language) {
            window.BackWindow();
            return;
        }

        if (selected_language != currentLang)
        {
            // The name is lowercased before Enum.Parse, which matches member names
            // case-sensitively; a button named "EN" therefore needs a member named "en", or Parse
            // throws.
            LanguageManager.currentLanguage = (LanguageConstants)System.Enum.Parse(typeof(LanguageConstants), selected_language.ToLower());            
            if (null != OnSwitchLanguageHandler) {
                OnSwitchLanguageHandler();
            }
        }
    }
}
