/*
 * Sends screen-indicator notifications based on connectivity. With no network reachability it
 * shows the indicator with isCount false. When the network is reachable and GKNet reports the
 * socket running, it hides the indicator; otherwise it sends nothing.
 */
using SELSAVIO.MVC;
using UnityEngine;
using SELSAVIO.Net;

public class SocketProxy : Proxy
{
    public const string NAME = "SocketProxy";

    public SocketProxy() : base(NAME)
    {
    }

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {
    }

    public static SocketProxy Instance
    {
        get { return Facade.Instance.RetrieveProxy(SocketProxy.NAME) as SocketProxy; }
    }

    public void CheckNetSignal()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            this.ShowScreenIndicator(false);
        }
        else
        {
            if (GKNet.Instance.SocketRunning())
            {
                this.SendNotification(new ScreenIndicatorNotification("hide_screen_indicator", false));
            }
        }
    }

    public void ShowScreenIndicator(bool isCount = true)
    {
        // isCount is passed through unchanged in the notification.
        SendNotification(new ScreenIndicatorNotification("show_screen_indicator", isCount));
    }

    public void ReStartScreenIndicator(int condition = -1)
    {
        // A condition of -1 is sent when the caller gives none.
        SendNotification(new ScreenIndicatorNotification("restart_screen_indicator", condition));
    }
}
