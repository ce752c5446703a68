/*
 * Loading-screen root, exposed through the static instance until it is destroyed. In dev builds it
 * shows DevLogin and, once login finishes, reveals the progress bar and raises OnLoginHandler. In
 * other builds it hides DevLogin, shows the bar and starts Settings' stopwatch, which stops while
 * the app is paused. It also plays looping loading music, draws the version label, and turns
 * ProgressBar's "progressComplete" message into ProgressCompleteHandler.
 */
using UnityEngine;
using System;
using System.Diagnostics;
using SELSAVIO.MVC;
using SELSAVIO.AssetBundles;

[Register(typeof(StartUpMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class StartUp : MonoBehaviour
{
    public LoadingBG loadingBG;
    public UILabel loadingTip;

    public ProgressBar progress;
    public Alert alert;
    public DevLogin devLogin;

    public static StartUp instance;
    public event EventHandler ProgressCompleteHandler;
    public event EventHandler OnLoginHandler;

    private SoundManager.Sound sound;

    void Awake()
    {
        instance = this;
        alert.gameObject.SetActive(false);
        Utils.root = this.GetComponent<UIRoot>();
    }

    void Start()
    {
        loadingTip.gameObject.SetActive(false);

        if (GKVersion.IsDev)
        {
            devLogin.Show(() =>
            {
                progress.gameObject.SetActive(true);
                // StartUpMediator subscribes to this only in dev builds, where it starts the
                // startup controller.
                OnLoginHandler(this, EventArgs.Empty);
            });
        }
        else
        {
            devLogin.Hide();
            progress.gameObject.SetActive(true);
            Settings.Instance.timeWatch = new Stopwatch();
            Settings.Instance.timeWatch.Start();
        }

        sound = SoundManager.Instance.PlaySound("mx_loading", "bgm", 0, true);
    }

    public SoundManager.Sound LoadingSound
    {
        get
        {
            return sound;
        }
    }

    public void OnApplicationPause(bool paused)
    {
        if (Settings.Instance.timeWatch != null)
        {
            if (paused)
            {
                if (Settings.Instance.timeWatch.IsRunning)
                {
                    Settings.Instance.timeWatch.Stop();
                }
            }
            else
            {
                Settings.Instance.timeWatch.Start();
            }
        }
    }
    /// <summary>
    /// ProgressBar reaches this by name through SendMessageUpwards. The method name must stay as it
    /// is, and the bar must be on this object or one of its descendants.
    /// </summary>
    void progressComplete()
    {
        if (ProgressCompleteHandler != null)
        {
            ProgressCompleteHandler(this, EventArgs.Empty);
        }
    }

    void OnGUI()
    {
        int label_init_x = 0;
        // The version label sits at the bottom-left and is shifted 80 px to the right in dev
        // builds.
        if (GKVersion.IsDev)
            label_init_x = 80;
        GUI.Label(new Rect(label_init_x, Screen.height - 20, 100, 20), string.Format("{0}({1})", GKVersion.GAME_VERSION, GKVersion.BUILD_VERSION));
    }

    void OnDestroy()
    {
        instance = null;
    }
}
