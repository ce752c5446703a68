/*
 * Requests the player's research state from the game server and seeds the returned techs into
 * ResearchProxy. It then moves loading to the hospital step and sends initHospitalNotification.
 * The chain advances whenever a reply reaches the callback.
 */
using System;
using System.Collections.Generic;

public class InitResearchCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		GKLog.Printf("----InitResearchCommand----");
		Dictionary<string, object> param = new Dictionary<string, object>();
		SELSAVIO.Net.GKNet.Instance.Send<GKServer.ReceiveInitResearchVO>(NetAPI.GAME_SERVER, 13120, param, new Action<GKServer.ReceiveInitResearchVO>((GKServer.ReceiveInitResearchVO obj) =>
		{
			ResearchProxy.Instance.SeedPlayerResearchs(obj.techs);
			StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_HOSPITAL;
			SendNotification(new DefaultNotication("initHospitalNotification"));
		}), null);
	}
}
