/*
 * Requests the player's buildings from the game server and seeds them into CityProxy, then moves
 * loading to the GDS item step. The chain continues only when the reply's succ is 1; any other
 * reply leaves loading at this step.
 */
using System;
using System.Collections.Generic;

public class InitBuildingCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		GKLog.Printf("----InitBuildingCommand----");
		Dictionary<string, object> param = new Dictionary<string, object>();
		SELSAVIO.Net.GKNet.Instance.Send<GKServer.ReceiveInitBuildingVO>(NetAPI.GAME_SERVER, 13003, param, new Action<GKServer.ReceiveInitBuildingVO>((GKServer.ReceiveInitBuildingVO obj) =>
		{
			if (obj.succ == 1)
			{
				CityProxy.Instance.SeedBuildings(obj.list);
				StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_GDS_ITEM;
				SendNotification(new DefaultNotication("gdsItemNotification"));
			}
		}), null);
	}
}
