/*
 * Switches to the map and shows it at the position carried by the SearchMapNotification. If the
 * city is active, showMapNotification waits for the cloud transition's callback. Unlike
 * CityCommand, the menu hide and music switch happen at once in both cases.
 */
using System;

public class MapCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		SearchMapNotification noti = notification as SearchMapNotification;
		if (MainGame.Instance.city.gameObject.activeInHierarchy)
		{
			SendNotification(new CloudNotication("hideCityNotification", new Action(() =>
			{
				SendNotification(new SearchMapNotification("showMapNotification", noti.localX, noti.localY, noti.isShowMenu, noti.fromUI));
			})));
		}
		else
		{
			SendNotification(new SearchMapNotification("showMapNotification", noti.localX, noti.localY, noti.isShowMenu, noti.fromUI));
		}
		CircleMenuProxy.Instance.HideMenu();
		SoundManager.Instance.StopSound("mx_city");
		SoundManager.Instance.PlaySound("mx_map", "bgm", 0, true);
	}
}
