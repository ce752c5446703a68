/*
 * Starts the loading chain. Once the GDS data has loaded and the job info is initialised, it marks
 * the building step and sends initBuildingNotification.
 */
using System;

public class GDSCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		GDSManager.Instance.Load(new Action(() =>
		{
			StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_BUILDING_INFO;
			NetProxy.Instance.InitJobInfo(new Action(() =>
			{
				SendNotification(new DefaultNotication("initBuildingNotification"));
			}));
		}));
		GKLog.Printf("----GDSCommand----");
	}
}
