/*
 * Carries only a caller-chosen name and defines no payload fields.
 */
using UnityEngine;
using SELSAVIO.MVC;

public class StorageBoxNotification : SELSAVIO.MVC.Notification
{
    public const string UPDATE_EQUIPMENT_SLOT = "update_equipment_slot";

	public StorageBoxNotification(string notiName):base(notiName){}
}
