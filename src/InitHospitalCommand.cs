/// <summary>
/// Seeds the initial hospital data through HospitalProxy, moves loading to the task step and sends
/// initTaskNotification to continue the chain.
/// </summary>
public class InitHospitalCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		GKLog.Printf("----InitHospitalCommand----");
		HospitalProxy.Instance.SeedInitHospital();
		StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_TASK;
		SendNotification(new DefaultNotication("initTaskNotification"));
	}
}
