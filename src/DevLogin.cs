/*
 * A developer login panel. Show stores a completion callback, activates the panel, prefills the
 * name input from Settings.testMobileId and fills the server and language popups from PlayerPrefs.
 * DebugLogin stores the entered id, applies the chosen language and server, saves the server under
 * "port" and then runs the callback. The remaining public methods wipe PlayerPrefs or caches and
 * switch GDS upgrading and FTE skipping.
 */
using UnityEngine;
using System;
using SELSAVIO.AssetBundles;

public class DevLogin : MonoBehaviour
{
	public const string DEV = "dev";
	public const string BETA = "beta";
	public const string STAGE = "stage";
	public const string PROD = "prod";
	
	public UIPopupList popServer;
	public UIInput lblName;
	public UIPopupList popLan;
    public UIToggle localGDS;
    public UIToggle skipFTE;

    System.Action callback;

    public void Awake()
    {
        SELSAVIO.I18N.I18n.lang = LanguageManager.currentLanguage.ToString();
    }
	public void Show(System.Action callback)
    {
        this.callback = callback;
        gameObject.SetActive(true);
        if (Settings.testMobileId != null)
        {
            lblName.value = Settings.testMobileId;
        }
        InitServerPort();
        InitLanguage();
        InitSkipFTEToggle();
    }
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	private void InitServerPort()
	{
		popServer.Clear();
		popServer.AddItem(DEV);
		popServer.AddItem(BETA);
		popServer.AddItem(STAGE);
        popServer.AddItem(PROD);

        if (PlayerPrefs.HasKey("port"))
        {
            string port = PlayerPrefs.GetString("port");
            // A stored value that is not one of the four constants falls back to BETA, so a saved
            // "qa" shows as beta.
            popServer.value = (port == DEV || port == BETA || port == STAGE || port == PROD) ? port : BETA;
        }
        else
        {
            popServer.value = DevLogin.BETA;
        }
	}
	
	private void InitLanguage()
	{
		popLan.Clear();
		string[] names = Enum.GetNames(typeof(LanguageConstants));
		foreach(string n in names)
		{
			// Each item shows the escaped name and carries the raw enum name as data. DebugLogin
			// parses that data back into LanguageConstants, so the data must stay a valid enum
			// name.
			popLan.AddItem(LanguageManager.GetEscapeLang(n), n);
		}
		if(PlayerPrefs.HasKey("lan"))
		{
			popLan.value = LanguageManager.GetEscapeLang(PlayerPrefs.GetString("lan"));
		}
		else
		{
			popLan.value = LanguageManager.GetEscapeLang(LanguageConstants.en.ToString());
		}

	}
	
	public void DebugLogin()
	{
        // Typing an id different from the stored one resets AccountProxy's user id and original
        // mobile id, so the next login does not carry over the previous account.
        if (Settings.testMobileId != lblName.value)
        {
            AccountProxy.UserID = 0;
            AccountProxy.OrgMobileID = string.Empty;
        }
        Settings.testMobileId = lblName.value;
        // With no callback, meaning Show was never called, only the id is stored, and language and
        // server are left unchanged.
        if (callback != null)
        {
            gameObject.SetActive(false);
            // Enum.Parse throws if the selected item's data is not a LanguageConstants name.
            string lan = (string)popLan.data;
            LanguageConstants lanCode = (LanguageConstants)Enum.Parse(typeof(LanguageConstants), lan);
            LanguageManager.currentLanguage = lanCode;
            SELSAVIO.I18N.I18n.lang = LanguageManager.currentLanguage.ToString();
            string port = popServer.value;
            NetAPI.SetPort(port);
            PlayerPrefs.SetString("port", port);
            callback();
        }

	}
	
	public void ClearCache()
	{
		// This removes every PlayerPrefs key, including "port" and "skipFTE" read by this panel,
		// so their defaults apply next time.
		PlayerPrefs.DeleteAll();
	}
	
    public void ClearGDS()
    {
        FileSystem.CleanCache();
        Singleton<CacheManager>.Instance.CleanCache();
    }
    public void SwitchLocalGDS()
    {
        // Turning the local GDS toggle on sets isUpgrade to false.
        VersionSystem.isUpgrade = !localGDS.value;
    }
    void InitSkipFTEToggle()
    {
        // GetInt returns 0 when "skipFTE" is absent, so skipping starts off.
        int skipFTEValue = PlayerPrefs.GetInt("skipFTE");
        bool skip = skipFTEValue != 0;
        skipFTE.value = skip;
        FTECommand.SkipFTE = skip;
        skipFTE.onChange.Add(new EventDelegate(SwitchSkipFTE));
    }
    public void SwitchSkipFTE()
    {
        // The toggle state goes to FTECommand for this session and is saved as 1 or 0 for
        // InitSkipFTEToggle to read next time.
        bool value = skipFTE.value;
        FTECommand.SkipFTE = value;
        PlayerPrefs.SetInt("skipFTE", value ? 1 : 0);

    }
}
