/*
 * Root component of the main scene, reachable through the static Instance that Awake sets. Start
 * waits for Settings.InitDone, destroys the startup object, raises LoadMainSceneComplete
 * (MainGameMediator subscribes to it) and starts background loading, while Update pumps
 * AssetBundleProxy every frame. It also plays a hit effect where the player taps, turns error and
 * exception logs into alerts, and when the app resumes from pause it either restores the network
 * or raises OnRestartGameHandler. Each MainSceneLoadedCommand method starts one request or sends
 * one notification after the scene has loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SELSAVIO;
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO.AssetBundles;

using SELSAVIO.Net;

[Register(typeof(MainGameMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class MainGame : MonoBehaviour
{
    public event EventHandler LoadMainSceneComplete;
    public GKFrame frame;
    public Chrome chrome;
    public City city;
    public Map map;
    public WorldList worldList;
    public MenuList currentMenuList;
    public ParticleSystem hitEffect;
    public EasyTouch touch;

    public static SceneState state = SceneState.CitySene;

    private static MainGame _instance;

    void Awake()
    {
        // City and map both start hidden until ShowChrome or the mediator enables one of them.
        _instance = this;
        city.gameObject.SetActive(false);
        map.gameObject.SetActive(false);
    }


    private void SetTouchCameras()
    {

    }

    void On_SimpleTap(Gesture gesture)
    {
        // The effect goes to the tap's world point from the city camera if the city is active,
        // otherwise from the map camera, with height forced to 1. Size is 2 in the city and 80 on
        // the map.
        hitEffect.gameObject.SetActive(true);
        if (city.gameObject.activeInHierarchy)
        {
            hitEffect.startSize = 2;
            hitEffect.transform.position = city.cityCamera.GetComponent<Camera>().ScreenToWorldPoint(gesture.position);
            hitEffect.transform.position = new Vector3(hitEffect.transform.position.x, 1, hitEffect.transform.position.z);
        }
        else
        {
            hitEffect.startSize = 80;
            hitEffect.transform.position = map.mapCamera.GetComponent<Camera>().ScreenToWorldPoint(gesture.position);
            hitEffect.transform.position = new Vector3(hitEffect.transform.position.x, 1, hitEffect.transform.position.z);
        }
        hitEffect.Play();
    }

    public void OnEnable()
    {
        EasyTouch.On_SimpleTap += On_SimpleTap;
        // The log handler is added on enable and removed on disable, while the tap handler stays
        // attached until destroy.
        Application.logMessageReceivedThreaded += HandleLogCallback;
    }

    public void OnDisable()
    {
        Application.logMessageReceivedThreaded -= HandleLogCallback;
    }

    public void OnDestroy()
    {
        EasyTouch.On_SimpleTap -= On_SimpleTap;
    }

    void HandleLogCallback(string condition, string stackTrace, LogType type)
    {
        // Only Error and Exception logs raise an alert. Dev builds show the stack trace, and other
        // builds show a localized generic message.
        switch (type)
        {
            case LogType.Exception:
            case LogType.Error:
                if (GKVersion.IsDev)
                {
                    GKAlert.Show(stackTrace, "Fatal Error", WelveLia.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
                    // Logged at Log level, so this message does not come back through this handler as an Error.
                    Debug.Log(stackTrace);
                }
                else
                {
                    GKAlert.Show(SELSAVIO.I18N.I18n.T("alert.client.fatalerror", null), string.Empty, WelveLia.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty, NGUIText.Alignment.Center);
                }
                break;
            default:
                break;
        }
    }

    IEnumerator Start()
    {
        // Polls once per frame. StartUpMediator sets InitDone when the loading bar reports
        // completion.
        while (!Settings.InitDone)
        {
            yield return null;
        }
        // Destroying the loading screen runs StartUp.OnDestroy, which sets StartUp.instance to
        // null.
        Destroy(StartUp.instance.gameObject);
        // With the stopwatch cleared, StartUp.OnApplicationPause no longer touches it.
        Settings.Instance.timeWatch = null;
        if (LoadMainSceneComplete != null)
        {
            LoadMainSceneComplete(this, EventArgs.Empty);
        }
        Singleton<VersionManager>.Instance.BackgroundLoad();
    }

    public void ShowChrome()
    {
        chrome.gameObject.SetActive(true);
        city.gameObject.SetActive(true);
        map.gameObject.SetActive(false);
    }
    public void ShowCity()
    {
    }
    public void ShowMap()
    {
    }
    void Update()
    {
        if (AssetBundleProxy.Instance != null)
        {
            AssetBundleProxy.Instance.UpdateBundle();
        }
    }

    /// <summary>
    /// Starts at MinValue, so a resume without an earlier pause measures a huge span and takes the
    /// restart path.
    /// </summary>
    DateTime m_pauseTime = DateTime.MinValue;
    public event Action OnRestartGameHandler;
    public void OnApplicationPause(bool paused)
    {
        // On pause the UTC time is recorded and the network is told to suspend. On resume, a gap
        // longer than restart_time minutes raises OnRestartGameHandler instead of
        // AppRestore(true). With the default 10, a 12-minute pause restarts and a 5-minute pause
        // restores.
        if (paused)
        {
            m_pauseTime = DateTime.UtcNow;
            GKNet.Instance.AppRestore(false);
        }
        else
        {
            if (DateTime.UtcNow - m_pauseTime > TimeSpan.FromMinutes(restart_time))
            {
                if (OnRestartGameHandler != null)
                {
                    OnRestartGameHandler();
                }
            }
            else
            {
                GKNet.Instance.AppRestore(true);
            }
        }
    }
    /// <summary>
    /// Minutes from game config key RESTART_GAME_TIME, 10 when absent; Convert.ToInt32 throws on a value that
    /// is not a number.
    /// </summary>
    int restart_time
    {
        get
        {
            if (GDSManager.Instance.gameconfigGDS.ContainsKey(GameConfigGDS.RESTART_GAME_TIME))
            {
                return Convert.ToInt32(GDSManager.Instance.gameconfigGDS[GameConfigGDS.RESTART_GAME_TIME]);
            }
            return 10;
        }
    }

    public static MainGame Instance
    {
        get
        {
            // This is null until Awake has run, and it is not cleared on destroy.
            return _instance;
        }
    }


    #region commands
    public void MainSceneLoadedCommandReceiveServerBroadCast()
    {
        NetProxy.Instance.ReceiveServerBroadCast(NetAPI.GAME_SERVER);
        BookmarkProxy.Instance.GetBookMarkList();
    }
    public void MainSceneLoadedCommandGetTipList()
    {
        // Tips are fetched only when the player belongs to an alliance, meaning the id is above 0.
        if (PlayerProxy.Instance.allianceID > 0)
        {
            AllianceTipProxy.Instance.GetTipList();
        }
    }
    public void MainSceneLoadedCommandInitMessageMaxId()
    {
        NetProxy.Instance.InitMessageMaxId();
    }
    public void MainSceneLoadedCommandInitVIPConfig()
    {
        NetProxy.Instance.InitVIPConfig();
    }
    public void MainSceneLoadedCommandInitIAPForLogic()
    {
        PaymentProxy.Instance.InitIAPForLogic();

    }
    public void MainSceneLoadedCommandOnIapList()
    {
        // The IAP list is requested only while month card data is not yet initialised.
        if (PaymentProxy.Instance.isMonthCardInited == false)
        {
            NetProxy.Instance.OnIapList(null, null);
        }
    }
    public void MainSceneLoadedCommandInitViewpoints()
    {
        MapFogProxy.Instance.InitViewpoints();
    }
    public void MainSceneLoadedCommandGetLoginChestList()
    {
        ActivityLoginProxy.Instance.GetLoginChestList(null);
    }
    public void MainSceneLoadedCommandOnEquipmentList()
    {
        // The equipped-items request is chained so it runs after the equipment list has arrived.
        NetProxy.Instance.OnEquipmentList(() =>
        {
            NetProxy.Instance.OnEquipmentOnList();
        });
    }
    public void MainSceneLoadedCommandRESOURCE_CHANGE()
    {
        Facade.Instance.SendNotification(new DefaultNotication("resource_change"));
    }
    public void MainSceneLoadedCommandINIT_PLAYER_STATUS()
    {
        Facade.Instance.SendNotification(new DefaultNotication("init_player_status"));
    }
    public void MainSceneLoadedCommandUPDATE_CITY_DEFENSE()
    {
        Facade.Instance.SendNotification(new DefaultNotication("update_city_defense"));
    }
    public void MainSceneLoadedCommandBUFF_ITEM_CHANGE()
    {
        Facade.Instance.SendNotification(new BuffNotication("buff_item_change", null));
    }
    public void MainSceneLoadedCommandGoogleSignin()
    {
        UnityEngine.Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                // CheckGoogleAchievements is invoked by name after 0.5 s, so renaming that method
                // silently stops it from running.
                Invoke("CheckGoogleAchievements", 0.5f);
            }
            else
            {
                Debug.Log("Google+ => Failed");
            }
        });
    }
    public void MainSceneLoadedCommandNotificationsSettings()
    {
        PushNotificationProxy.Instance.initNotificationsSettings();
    }

    #endregion

    #region Google Achievements
    protected void CheckGoogleAchievements()
    {
        // Achievements are seeded first, and the check runs in the seeding callback.
        AccountProxy.Instance.SeedGoogleAchievements(() =>
        {
            AccountProxy.Instance.CheckGoogleAchievements();
        });
    }
    #endregion

}
