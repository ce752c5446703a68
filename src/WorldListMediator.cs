/*
 * Mediator for the WorldList view. On registration it turns the view's CloseHandler event into an
 * exitworldnotification and fills the list, and each enterworldNotification fills it again.
 */
using SELSAVIO.MVC;
using System.Collections.Generic;
using System;
using WelveLia;

public class WorldListMediator : Mediator
{
    public new const string NAME = "WorldListMediator";

	public WorldListMediator(object viewComponent):base(NAME, viewComponent)
    {

	}

    public override void OnRegister()
    {
        // WorldList returns null if the view component is not a WorldList, so both calls need that
        // type.
        WorldList.CloseHandler += CloseHandler;
        WorldList.SetData();
    }

    private void CloseHandler()
    {
        SendNotification(new WorldNotication("exitworldnotification"));
    }

    public override void OnRemove()
    {
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>>
        {
			{"enterworldNotification", UpdateData},
        };
    }

    private void UpdateData(INotification noti)
    {
        WorldList.SetData();
    }

    public WorldList WorldList
    {
        get { return ViewComponent as WorldList; }
    }

}
