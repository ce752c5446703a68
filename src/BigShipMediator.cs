/*
 * Connects two notification names to a BigShip view component: ListNotificationInterests maps each
 * name to a handler, and each handler forwards to the view. A handler does nothing when the stored
 * component is missing or is not a BigShip.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using SELSAVIO;

public class BigShipMediator : Mediator
{
    public new const string NAME = "BigShipMediator";

    public BigShipMediator(object viewComponent) : base(NAME, viewComponent)
    {
    }

    #region Override Method

    public new BigShip view
    {
        // The 'as' cast yields null for any other component type, so every handler checks view
        // before using it.
        get { return ViewComponent as BigShip; }
    }

    public void hideMenu(INotification noti)
    {
        if (view != null)
        {
            view.hideMenu();
        }
    }

    /// <summary>
    /// Lists the notification interests.
    /// </summary>
    /// <returns>The notification interests.</returns>
    public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        Dictionary<string, System.Action<SELSAVIO.MVC.INotification>> idic = new Dictionary<string, System.Action<SELSAVIO.MVC.INotification>>();
        // The keys must match the names that senders use exactly, and a repeated key would replace
        // the earlier handler.
        idic ["hideMenuListNotification"] = hideMenu;
        idic ["update_bigship_claimed_status"] = updateBigShipClaimedStatus;
        return idic;
    }

    #endregion

    #region Notification handle functions

    public void updateBigShipClaimedStatus(INotification noti) {
        if (view != null) {
            view.UpdateClaimEffect();
        }
    }

    #endregion
}
