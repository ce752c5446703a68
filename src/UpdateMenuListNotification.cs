/*
 * Wraps one menu item object under a fixed name that the constructor sets.
 */
using UnityEngine;

public class UpdateMenuListNotification : SELSAVIO.MVC.Notification
{
    public const string UPDATE_MENU_LIST = "UpdateMenuListNotification";
	public GKView.MenuItemVO itemVO;
	public UpdateMenuListNotification(GKView.MenuItemVO itemVO) : base(UPDATE_MENU_LIST)
	{
		this.itemVO = itemVO;
	}
}
