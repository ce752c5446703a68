/*
 * Last link of the loading chain. It requests the player's tasks from the game server, hands the
 * mission list to TaskProxy, marks loading as complete and sends mainGameNotification to enter the
 * game.
 */
using System;
using System.Collections.Generic;

public class InitTaskCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		GKLog.Printf("----InitTaskCommand----");
		Dictionary<string, object> param = new Dictionary<string, object>();
		SELSAVIO.Net.GKNet.Instance.Send<GKServer.ReceiveInitTaskVO>(NetAPI.GAME_SERVER, 13151, param, new Action<GKServer.ReceiveInitTaskVO>((GKServer.ReceiveInitTaskVO obj) =>
		{
			TaskProxy.Instance.initPlayerTasks(obj.mission_list);
			StartUpProxy.Instance.LoadingStep = LoadingStep.LOADING_OK;
			SendNotification(new DefaultNotication("mainGameNotification"));
		}), null);
	}
}
