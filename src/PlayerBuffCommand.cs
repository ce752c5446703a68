/*
 * Requests the player's buffs from the game server and seeds the returned buff list into
 * BuffProxy. It then moves loading to the store step and sends initStoreNotification. The chain
 * advances whenever the reply callback runs.
 */
using System;
using System.Collections.Generic;

public class PlayerBuffCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		GKLog.Printf("----PlayerBuffCommand----");
		Dictionary<string, object> param = new Dictionary<string, object>();
		SELSAVIO.Net.GKNet.Instance.Send<GKServer.ReceiveInitBuffVO>(NetAPI.GAME_SERVER, 13090, param, new Action<GKServer.ReceiveInitBuffVO>((GKServer.ReceiveInitBuffVO obj) =>
		{
			BuffProxy.Instance.SeedPlayerBuffs(obj.buff_list);
			StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_STORE;
			SendNotification(new DefaultNotication("initStoreNotification"));
		}), null);
	}
}
