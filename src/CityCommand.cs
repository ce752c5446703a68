/*
 * Switches the view to the city. If the map is showing, the cloud transition runs first, and the
 * menu hide, city music and showCityNotification wait in its callback. Otherwise they happen at
 * once and the map music is stopped.
 */
using System;

public class CityCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		if (MainGame.Instance.map.gameObject.activeInHierarchy)
		{
			SendNotification(new CloudNotication("hideMapNotification", new Action(() =>
			{
				CircleMenuProxy.Instance.HideMenu();
				SoundManager.Instance.PlaySound("mx_city", "bgm", 0, true);
				SendNotification(new DefaultNotication("showCityNotification"));
			})));
		}
		else
		{
			SendNotification(new DefaultNotication("showCityNotification"));
			CircleMenuProxy.Instance.HideMenu();
			SoundManager.Instance.StopSound("mx_map");
			SoundManager.Instance.PlaySound("mx_city", "bgm", 0, true);
		}
	}
}
