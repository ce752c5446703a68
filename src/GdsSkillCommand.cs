/// <summary>
/// Seeds skill definitions from the GDS data, moves loading to the player-skill step and sends
/// gdsSkillNotification's successor, playerSkillNotification.
/// </summary>
public class GdsSkillCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		GKLog.Printf("----InitGdsSkillCommand----");
		SkillProxy.Instance.SeedGdsSkills();
		StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_PLAYER_SKILL;
		SendNotification(new DefaultNotication("playerSkillNotification"));
	}
}
