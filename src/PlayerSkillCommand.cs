/*
 * Requests the player's skills from the game server and seeds them into SkillProxy. It then moves
 * loading to the GDS research step and sends gdsResearchNotification. The request carries an empty
 * parameter dictionary.
 */
using System;
using System.Collections.Generic;

public class PlayerSkillCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		GKLog.Printf("----PlayerSkillCommand----");
		Dictionary<string, object> param = new Dictionary<string, object>();
		SELSAVIO.Net.GKNet.Instance.Send<GKServer.ReceiveInitSkillVO>(NetAPI.GAME_SERVER, 13110, param, new Action<GKServer.ReceiveInitSkillVO>((GKServer.ReceiveInitSkillVO obj) =>
		{
			SkillProxy.Instance.SeedPlayerSkills(obj.skills);
			StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_GDS_RESEARCH;
			SendNotification(new DefaultNotication("gdsResearchNotification"));
		}), null);
	}
}
