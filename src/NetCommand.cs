/// <summary>
/// Maps netErrorNotification, server_maintance and forbid_login to NetRTSCommand. It then connects
/// NetProxy to LINE_TEST_SERVER when GKVersion.IsDev is set, and to LINE_SERVER otherwise.
/// </summary>
public class NetCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		Facade.RegisterCommand("netErrorNotification", typeof(NetRTSCommand));
		Facade.RegisterCommand("server_maintance", typeof(NetRTSCommand));
		Facade.RegisterCommand("forbid_login", typeof(NetRTSCommand));
		NetProxy netProxy = Facade.RetrieveProxy("NetProxy") as NetProxy;
		if (GKVersion.IsDev)
		{
			netProxy.ConnectServer(NetAPI.LINE_TEST_SERVER);
		}
		else
		{
			netProxy.ConnectServer(NetAPI.LINE_SERVER);
		}
	}
}
