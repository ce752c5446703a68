/*
 * Mediator for StartUp that starts loading. It registers and fires the "startUpNotification"
 * command and starts the bar's dummy progress, at once in other builds or after DevLogin finishes
 * in dev builds. Loading notifications then feed percentages and tips to the bar, and net error
 * notifications show or hide the alert. When the bar completes, it sets Settings.InitDone, which
 * MainGame.Start waits on, and stops the loading music.
 */
using System;
using System.Collections.Generic;

using SELSAVIO.MVC;

using GKServer;

using SELSAVIO.AssetBundles;
using SELSAVIO.Net;

public class StartUpMediator : Mediator
{
    public new const string NAME = "StartUpMediator";
    public StartUpMediator(object viewComponent) : base(NAME, viewComponent)
    {

    }

    public override void OnRegister()
    {
        StartUp.ProgressCompleteHandler += ProgressCompleteHandler;
        if (GKVersion.IsDev)
        {
            StartUp.OnLoginHandler += (sender, e) =>
                {
                    InitializeController();
                };
        }
        else
        {
            InitializeController();
        }
    }

    public override void OnRemove()
    {
        // Removes the command that InitializeController registered.
        Facade.RemoveCommand("startUpNotification");
    }

    void InitializeController()
    {
        Facade.RegisterCommand("startUpNotification", typeof(StartUpCommand));
        Facade.SendNotification(new DefaultNotication("startUpNotification"));
        // The command is sent before the dummy tween starts, and progress that arrives early is
        // held by ProgressBar until the tween ends.
        StartUp.progress.StartDummyPercent();
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        Dictionary<string, Action<INotification>> map = new Dictionary<string, Action<INotification>>();

        map.Add("loadingNotification", LoadingProgress);
        map.Add("loadingMessageNotication", LoadingMessage);
        map.Add("start_up_net_error", NetError);
        map.Add("hide_start_up_net_error", (arg) => { StartUp.alert.gameObject.SetActive(false); });
        return map;
    }
    private void LoadingProgress(INotification noti)
    {
        int percent = (noti as LoadingNotication).Percent;
        string loadingTip = (noti as LoadingNotication).loadingTip;
        StartUp.progress.SetProgress(percent);
        StartUp.loadingTip.text = loadingTip;
    }
    private void LoadingMessage(INotification obj)
    {
    }
    private void NetError(INotification obj)
    {
        NetErrorNotication notication = obj as NetErrorNotication;
        StartUp.alert.gameObject.SetActive(true);
        // Convert.ToBoolean(level) chooses between the red and normal panels. For a numeric level,
        // 0 shows the normal panel and any other value the red one.
        StartUp.alert.red.gameObject.SetActive(Convert.ToBoolean(notication.level));
        StartUp.alert.normal.gameObject.SetActive(!Convert.ToBoolean(notication.level));
        StartUp.alert.gameObject.SetActive(true);
        StartUp.alert.setData(notication.info);
    }
    private void ProgressCompleteHandler(object sender, System.EventArgs e)
    {
        Settings.InitDone = true;
        // Unsubscribes so that a repeated "progressComplete" does not run this again.
        StartUp.ProgressCompleteHandler -= ProgressCompleteHandler;

        SoundManager.Instance.StopSound(StartUp.LoadingSound);
    }
    private StartUp StartUp
    {
        get
        {
            return this.ViewComponent as StartUp;
        }
    }
}
