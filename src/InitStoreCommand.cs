/// <summary>
/// Seeds store data through StoreProxy, moves loading to the GDS skill step and sends
/// gdsSkillNotification.
/// </summary>
public class InitStoreCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		GKLog.Printf("----InitStoreCommand----");
		StoreProxy.Instance.SeedStore();
		StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_GDS_SKILL;
		SendNotification(new DefaultNotication("gdsSkillNotification"));
	}
}
