/*
 * Proxy through which callers open and close framed windows by sending show and hide
 * notifications. It also reaches the frame view component held by the GKFrameMediator to ask
 * whether any window is open.
 */
using SELSAVIO.MVC;

public class GKFrameManager : Proxy {
    public const string NAME = "GKFrameManager";
    private GKFrame _gkFrame;

    public GKFrameManager() : base(NAME) {
    }

    public override void OnRemove() {
    }

    public override void OnRegister() {
    }

    public static GKFrameManager Instance {
        get { return Facade.Instance.RetrieveProxy(NAME) as GKFrameManager; }
    }

    //===============================================EXTERANL INTERFACE === > BEGIN===============================================//

    public void Show(string id, string contentId, object data = null, string styleId = "popwindow") {
        // The frame id, content id, data and style id all travel in the notification. The style
        // defaults to "popwindow".
        SendNotification(new ShowFrameNotication(id, contentId, data, styleId));
    }

    public void Hide(string id) {
        SendNotification(new HideFrameNotication(id));
    }
    //==============================================EXTERANL INTERFACE  === > END=============================================//

    public bool HaveOpenWindow { get { return GKFrame.HaveOpenWindows; } }

    public GKFrame GKFrame {
        get {
            // The view is looked up once and then cached. If the mediator is not registered yet,
            // the cast yields null and reading ViewComponent throws.
            if (_gkFrame == null)
                _gkFrame = (Facade.RetrieveMediator("GKFrameMediator") as GKFrameMediator).ViewComponent as GKFrame;
            return _gkFrame;
        }
    }
}
