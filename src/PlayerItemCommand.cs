/*
 * Requests the player's inventory from the game server and seeds it into ItemProxy. It then moves
 * loading to the GDS buff step and sends gdsBuffNotification. The request carries an empty
 * parameter dictionary.
 */
using System;
using System.Collections.Generic;

public class PlayerItemCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		GKLog.Printf("----PlayerItemCommand----");
		Dictionary<string, object> param = new Dictionary<string, object>();
		SELSAVIO.Net.GKNet.Instance.Send<GKServer.ReceiveInitItemVO>(NetAPI.GAME_SERVER, 13008, param, new Action<GKServer.ReceiveInitItemVO>((GKServer.ReceiveInitItemVO obj) =>
		{
			ItemProxy.Instance.SeedPlayerItems(obj.inventory);
			StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_GDS_BUFF;
			SendNotification(new DefaultNotication("gdsBuffNotification"));
		}), null);
	}
}
