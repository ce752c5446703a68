/*
 * Requests scene changes by notification and reports whether the current scene state, held in
 * MainGame.state, is the city.
 */
using SELSAVIO.MVC;

public class SceneProxy : Proxy
{
    public new const string NAME = "SceneProxy";
    public SceneProxy() : base(NAME)
    {

    }
    public override void OnRegister()
    {
        
    }
    public override void OnRemove()
    {
        
    }
    public static SceneProxy Instance
    {
        get { return (Facade.Instance.RetrieveProxy(NAME) as SceneProxy); }
    }
    /// <summary>
    /// 切换场景
    /// </summary>
    /// <param name="state">State.</param>
    public void ChangeScene(SceneState state, bool fromUI = false)
    {
        // Asking for the scene already shown sends nothing. Otherwise the switch is left to
        // whoever handles SwitchSceneNotication, and fromUI is passed along.
        if (MainGame.state == state)
        {
            return;
        }
        this.SendNotification(new SwitchSceneNotication(state, fromUI));
    }
    /// <summary>
    /// 是否主城场景
    /// </summary>
    /// <returns><c>true</c>, if in city, <c>false</c> otherwise.</returns>
    public bool inCity()
    {
        return MainGame.state == SceneState.CITY;
    }
}
