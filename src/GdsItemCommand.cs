/// <summary>
/// Seeds item definitions from the GDS data, moves loading to the player-item step and sends
/// playerItemNotification to continue the chain.
/// </summary>
public class GdsItemCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		GKLog.Printf("----InitGdsItemCommand----");
		ItemProxy.Instance.SeedGdsItems();
		StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_PLAYER_ITEM;
		SendNotification(new DefaultNotication("playerItemNotification"));
	}
}
