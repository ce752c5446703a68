/// <summary>
/// Seeds buff definitions from the GDS data, moves loading to the player-buff step and sends
/// playerBuffNotification to continue the chain.
/// </summary>
public class GdsBuffCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		GKLog.Printf("----InitGdsBuffCommand----");
		BuffProxy.Instance.SeedGdsBuffs();
		StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_PLAYER_BUFF;
		SendNotification(new DefaultNotication("playerBuffNotification"));
	}
}
