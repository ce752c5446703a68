/// <summary>
/// Seeds research definitions from the GDS data, moves loading to the research step and sends
/// initResearchNotification to continue the chain.
/// </summary>
public class GdsResearchCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		GKLog.Printf("----InitGdsResearchCommand----");
		ResearchProxy.Instance.SeedGdsResearchs();
		StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_RESEARCH;
		SendNotification(new DefaultNotication("initResearchNotification"));
	}
}
