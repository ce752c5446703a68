/*
 * Carries two map cells, an old one and a new one, under one fixed name so that a receiver gets
 * both in a single notification.
 */
using UnityEngine;

public class UpdateCityNotification : SELSAVIO.MVC.Notification {

	public const string UPDATE_CITY = "updatecitynotification";
	public WelveLia.MapCellVO oldCityCell;
	public WelveLia.MapCellVO newCityCell;
	public UpdateCityNotification(WelveLia.MapCellVO oldCityCell,WelveLia.MapCellVO newCityCell ):base(UPDATE_CITY)
	{
		this.oldCityCell = oldCityCell;
		this.newCityCell  = newCityCell;
	}
}
