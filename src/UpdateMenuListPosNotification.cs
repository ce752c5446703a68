/*
 * Carries a position and an arbitrary object under one fixed name, and both constructor arguments
 * are required.
 */
using UnityEngine;

public class UpdateMenuListPosNotification : SELSAVIO.MVC.Notification
{
    public const string UPDATE_MENU_LIST_POS = "UpdateMenuListPosNotification";
	public Vector3 pos;
	public object obj;
    public UpdateMenuListPosNotification(Vector3 pos, object obj)
        : base(UPDATE_MENU_LIST_POS)
	{
		this.pos = pos;
		this.obj = obj;
	}
}
