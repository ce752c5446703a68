/// <summary>
/// Runs the startup sub-commands in the order added: proxies, the sound step, the network
/// connection, loading-chain registration, then FTECommand.
/// </summary>
public class StartUpCommand : SELSAVIO.MVC.MacroCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
	}

	protected override void InitializeMacroCommand()
	{
		AddSubCommand(typeof(ModelCommand));
		AddSubCommand(typeof(SoundCommand));
		AddSubCommand(typeof(NetCommand));
		AddSubCommand(typeof(AfterNetConnectCommand));
		AddSubCommand(typeof(FTECommand));
	}
}
