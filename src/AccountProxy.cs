using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook.Unity;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class AccountProxy : SELSAVIO.MVC.Proxy
{
	public const string NAME = "AccountProxy";
	public const string LOGIN_KEY = "YOUR_LOGIN_KEY";
	public static string LOGIN_TOKEN = string.Empty;
	
	private IAchievement[] googleAchievements;

	public AccountProxy () : base (NAME)
    {
    }
    
	public override void OnRegister ()
    {
    }
    
	public override void OnRemove ()
    {
    }
    
    public static AccountProxy Instance
    {
        get { return Facade.Instance.RetrieveProxy(NAME) as AccountProxy; }
    }

	public static Dictionary<string, object> LineSvrArgs()
	{
		Dictionary<string, object> m = new Dictionary<string, object>();

		int userId = AccountProxy.UserID;
		string mobileId = AccountProxy.MobileID;
		string orgMobileId = AccountProxy.OrgMobileID;
		string googleplusId = AccountProxy.GooglePlusID;
		string facebookId = AccountProxy.FacebookID;

		int t = Utils.UnixTimeStamp();
		string v = Utils.Md5Sum(userId.ToString() + mobileId + t + AccountProxy.LOGIN_KEY);

		int OsType = 1;

		m ["user_id"] = userId;
		m ["mobile_id"] = mobileId;
		m ["org_mobile_id"] = orgMobileId;
		m ["gg_id"] = googleplusId;
		m ["fb_id"] = facebookId;
		m ["t"] = t;
		m ["v"] = v;
		m ["os_type"] = OsType;
		m ["is_new_game"] = GKPrefs.GetNewGameFlag();
		
		return m;
	}

	public static Dictionary<string, object> GameSvrArgs(int SvrID)
	{
		Dictionary<string, object> m = new Dictionary<string, object>();
		
		string mobileId = AccountProxy.MobileID;
		int t = Utils.UnixTimeStamp();
		int userid = PlayerProxy.Instance.UserId;
		string v = Utils.Md5Sum(userid.ToString() + t.ToString() + AccountProxy.LOGIN_TOKEN + AccountProxy.LOGIN_KEY);
		int OsType = 0;
		#if UNITY_ANDROID
		OsType = 1;
		#endif
		
		m ["user_id"] = userid;
		m ["mobile_id"] = mobileId;
		m ["world_id"] = SvrID;
		m ["t"] = t;
		m ["v"] = v;
		m ["os_type"] = OsType;
		
		return m;
	}

	public static Dictionary<string, object> StartGameArgs()
	{
		Dictionary<string, object> m = new Dictionary<string, object>();

		m ["device_id"] = AccountProxy.MobileID;
		m ["lang"] = Application.systemLanguage.ToString();
		m ["game_lang"] = LanguageManager.currentLanguage.ToString();
		m ["device_model"] = SystemInfo.deviceModel;
		m ["os_ver"] = SystemInfo.operatingSystem;

		return m;
	}

	public static int UserID {
		set { PlayerPrefs.SetInt("user_id", value);}
		get {
			if(PlayerPrefs.HasKey("user_id"))
			{
				return PlayerPrefs.GetInt("user_id");
			}
			else
			{
				return 0;
			}
		}
	}

	public static string OrgMobileID {
		set { PlayerPrefs.SetString("org_mobile_id", value);}
		get {
			if(PlayerPrefs.HasKey("org_mobile_id"))
			{
				return PlayerPrefs.GetString("org_mobile_id");
			}
			else
			{
				return string.Empty;
			}
		}
	}

	public static string MobileID 
	{
		get 
		{
			return GKVersion.IsDev ? Settings.testMobileId : UDIDManager.UDID();
		}
	}

    #region Facebook
    
    public static Dictionary<string, object> BindFBArgs()
    {
		return AccountProxy.BindAccountArgs(2);
    }

    public static Dictionary<string, object> GetFBInfoArgs()
    {
        return AccountProxy.GetAccountInfoArgs(2);
    }

    public static string FacebookID {
        get {
            if (PlayerPrefs.HasKey("facebook_id")) {
                return PlayerPrefs.GetString("facebook_id");
            } else {
                return string.Empty;
            }
        } set {
            PlayerPrefs.SetString("facebook_id", value);
        }
    }
    
    public static bool isBindFB ()
    {
        return AccountProxy.FacebookID != string.Empty && AccountProxy.FacebookID != "undefined" ? true : false;
    }
    
    public void getFBInfo (Action<Dictionary<string, object>> callback)
    {
        FB.API(
            "/me?fields=email,id,name,age_range,gender,locale",
            HttpMethod.GET,
            delegate (IGraphResult receive) {
                if( receive.Error == null ){
                    Dictionary<string, object> m = AccountProxy.BindFBArgs();
                    
                    if( receive.ResultDictionary.ContainsKey("email") ){
                        m["email"] = receive.ResultDictionary["email"];
                    }else{
                        m["email"] = string.Empty;
                    }
                    
                    if( receive.ResultDictionary.ContainsKey("id") ){
                        m["id"] = receive.ResultDictionary["id"];
                    }else{
                        m["id"] = string.Empty;
                    }
                    
                    if( receive.ResultDictionary.ContainsKey("name") ){
                        m["name"] = receive.ResultDictionary["name"];
                    }else{
                        m["name"] = string.Empty;
                    }

                    if( receive.ResultDictionary.ContainsKey("gender") ){
                        m["gender"] = receive.ResultDictionary["gender"];
                    }else{
                        m["gender"] = string.Empty;
                    }

                    if( receive.ResultDictionary.ContainsKey("locale") ){
                        m["locale"] = receive.ResultDictionary["locale"];
                    }else{
                        m["locale"] = string.Empty;
                    }

                    if( receive.ResultDictionary.ContainsKey("age_range") ){
						Dictionary<string, object> age_record = (Dictionary<string, object>)receive.ResultDictionary["age_range"];
						string age_range = string.Empty;
						foreach( KeyValuePair<string, object> kvp in age_record ) {
							age_range += kvp.Value + (age_range.Length == 0 ? "-" : string.Empty);
						}

                        m["age_range"] = age_range;
                    }else{
                        m["age_range"] = string.Empty;
                    }
                    
                    callback(m);
                }else{
                    Debug.Log("-----fields: " + receive.Error + "");
                }
            }
        );
    }
	#endregion

	#region Googleplus

	public static Dictionary<string, object> BindGPArgs ()
	{
		return AccountProxy.BindAccountArgs (3);
	}
	
	public static Dictionary<string, object> GetGPInfoArgs ()
	{
		return AccountProxy.GetAccountInfoArgs (3);
	}
	
	public static string GooglePlusID {
		get {
			if (PlayerPrefs.HasKey ("googleplus_id")) {
				return PlayerPrefs.GetString ("googleplus_id");
			} else {
				return string.Empty;
			}
		} set {
			PlayerPrefs.SetString ("googleplus_id", value);
		}
	}
	
	public static bool isBindGP ()
	{
		return AccountProxy.GooglePlusID != string.Empty && AccountProxy.GooglePlusID != "undefined" ? true : false;
	}
	
	public void GoogleAuthenticate (Action<bool> callback)
	{
		Social.localUser.Authenticate (success => {
			if (!success) {
				Debug.Log ("Google+ => Failed");
			}
			if (callback != null) {
				callback (success);
			}
		});
	}
	
	public static string getGoogleSocialID ()
	{
		if (AccountProxy.IsGoogleAuthenticated ()) {
			return Social.localUser.id;
		}
		return string.Empty;
	}
	
	public static bool IsGoogleAuthenticated ()
	{
		return Social.localUser.authenticated;
	}
	
	#endregion

	#region Account

	public static Dictionary<string, object> BindAccountArgs (int type)
	{
		Debug.Log ("-----BindAccountArgs begin");
		Dictionary<string, object> m = new Dictionary<string, object> ();

		string account_id = (type == 3) ? AccountProxy.getGoogleSocialID () : AccessToken.CurrentAccessToken.UserId;
		int t = Utils.UnixTimeStamp ();
		int userid = PlayerProxy.Instance.UserId;
		string v = Utils.Md5Sum (userid.ToString() + account_id + t.ToString() + AccountProxy.LOGIN_KEY);

		m ["user_id"] = userid;
		if (type == 2) {
			m ["fb_id"] = account_id;
		} else if (type == 1) {
			m ["gc_id"] = account_id;
		} else {
			m ["gg_id"] = account_id;
		}
		m ["t"] = t;
		m ["v"] = v;
		
		Debug.Log ("-----BindAccountArgs gc_id:" + account_id + ", type:" + type);
		return m;
	}
	
	public static Dictionary<string, object> GetAccountInfoArgs (int type)
	{
		Debug.Log ("-----GetAccountInfoArgs begin");
		
		Dictionary<string, object> m = new Dictionary<string, object> ();
		
		string account_id = (type == 3) ? AccountProxy.getGoogleSocialID () : AccessToken.CurrentAccessToken.UserId;
		int t = Utils.UnixTimeStamp ();
		string v = Utils.Md5Sum (account_id + t.ToString () + AccountProxy.LOGIN_KEY);
		
		if (type == 2) {
			m ["fb_id"] = account_id;
		} else if (type == 1) {
			m ["gc_id"] = account_id;
		} else {
			m ["gg_id"] = account_id;
		}
		m ["t"] = t;
		m ["v"] = v;
		
		Debug.Log ("-----GetAccountInfoArgs gc_id:" + account_id + ", type:" + type);
		return m;
	}
	#endregion

	#region Google Achievements And Leaderboard
	public void SeedGoogleAchievements(Action callback)
	{
		if(!IsGoogleAuthenticated()) return;
		Social.LoadAchievements(receive =>
		{
			googleAchievements = receive;
			if(callback != null)
				callback();
		});
	}

	public void CheckGoogleAchievements()
	{
		if(!IsGoogleAuthenticated()) return;
		if(googleAchievements == null) return;

		checkGoogleAchievement(10000000, "YOUR_ACHIEVEMENT_ID_TEN_MILLION");
		checkGoogleAchievement(5000000, "YOUR_ACHIEVEMENT_ID_FIVE_MILLION");
		checkGoogleAchievement(1000000, "YOUR_ACHIEVEMENT_ID_ONE_MILLION");
		checkGoogleAchievement(500000, "YOUR_ACHIEVEMENT_ID_FIVE_HUNDRED_THOUSAND");
		checkGoogleAchievement(100000, "YOUR_ACHIEVEMENT_ID_ONE_HUNDRED_THOUSAND");
	}

	private void checkGoogleAchievement(int power, string id)
	{
		if(PlayerProxy.Instance.Power >= power && !isCompletedAchievement(id)){
			Social.ReportProgress(id, 100.0, success =>
			{
				SeedGoogleAchievements(null);
				Debug.Log("-----Achievement: " + getAchievementName(id) + " be completed!");
			});
		}
	}

	private bool isCompletedAchievement(string id)
	{
		if(googleAchievements == null) return false;
		foreach (IAchievement ach in googleAchievements) {
			if(ach.id == id && ach.completed){
				return true;
			}
		}
		return false;
	}

	private string getAchievementName(string id)
	{
		if(googleAchievements == null) return string.Empty;
		foreach (IAchievement ach in googleAchievements) {
			if(ach.id == id){
				return ach.ToString();
			}
		}
		return string.Empty;
	}

    public void PostingScoretoLeaderboard()
    {
        if(!IsGoogleAuthenticated()) return;

        int level = PlayerProxy.Instance.Level;
        Social.ReportScore(level, "YOUR_LEADERBOARD_ID", success =>
        {
            Debug.Log("Posting Score: " + level + " to Leaderboard " + (success ? "succeeded":"failed") + "!");
        });
    }

	public void ShowGoogleLeaderboard(Action<long> callback)
	{
		if(!IsGoogleAuthenticated()) return;

		PlayGamesPlatform.Instance.LoadScores("YOUR_LEADERBOARD_ID", 
		                                      LeaderboardStart.TopScores, 
		                                      50, 
		                                      LeaderboardCollection.Public,
		                                      LeaderboardTimeSpan.AllTime, data =>{
			if(callback != null){
				callback(data.PlayerScore != null ? data.PlayerScore.value : 0);
			}
		});
	}
	#endregion

	public static void ResetAccountInfo()
	{
		AccountProxy.LOGIN_TOKEN = string.Empty;
		GKGameVO.kid = GKGameVO.CurrentKid = 0;
		AccountProxy.UserID = 0;
		AccountProxy.OrgMobileID = string.Empty;
		AccountProxy.FacebookID = string.Empty;
		AccountProxy.GooglePlusID = string.Empty;    
	}
}
