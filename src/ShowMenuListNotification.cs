/*
 * Carries a menu list item, a position and an optional extra object under one fixed name; obj is
 * null when it is omitted.
 */
using UnityEngine;

public class ShowMenuListNotification : SELSAVIO.MVC.Notification
{
    public const string SHOW_MENU_LIST = "ShowMenuListNotification";
	public GKView.MenuListItemVO itemVO;
	public Vector3 pos;
	public object obj;

	public ShowMenuListNotification(GKView.MenuListItemVO itemVO,Vector3 pos,object obj = null)
        : base(SHOW_MENU_LIST)
	{
		this.itemVO = itemVO;
		this.pos = pos;
		this.obj = obj;
	}
}
