/// <summary>
/// Registers the game's data proxies with the facade. As the first sub-command of StartUpCommand,
/// it runs before the sound, network and post-connect steps. The proxies those steps use, such as
/// StartUpProxy and NetProxy, are therefore already registered when they run. Nothing here reads
/// the notification passed in.
/// </summary>
public class ModelCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		// StartUpProxy comes first. SoundCommand, the next sub-command, sets its LoadingStep, and
		// MainGameCommand removes it once loading ends.
		Facade.RegisterProxy(new StartUpProxy());
		// NetCommand later retrieves this proxy by the name "NetProxy" to open the server
		// connection.
		Facade.RegisterProxy(new NetProxy());
		// GDSManager is registered as a proxy here; GDSCommand later calls its Load to begin the
		// loading chain.
		Facade.RegisterProxy(new GDSManager());
		Facade.RegisterProxy(new PlayerProxy());
		Facade.RegisterProxy(new CityProxy());
		Facade.RegisterProxy(new WorkerProxy());
		Facade.RegisterProxy(new ServerProxy());
		Facade.RegisterProxy(new SimpleTimerInvokeProxy());
		Facade.RegisterProxy(new BuildingProxy());
		Facade.RegisterProxy(new MapProxy());
		Facade.RegisterProxy(new ItemProxy());
		Facade.RegisterProxy(new StoreProxy());
		Facade.RegisterProxy(new BuffProxy());
		Facade.RegisterProxy(new BookmarkProxy());
		Facade.RegisterProxy(new HospitalProxy());
		Facade.RegisterProxy(new WatcherTowerProxy());
		Facade.RegisterProxy(new MonsterProxy());
		Facade.RegisterProxy(new QuickShopProxy());
		Facade.RegisterProxy(new TroopProxy());
		Facade.RegisterProxy(new MessageProxy());
		Facade.RegisterProxy(new SkillProxy());
		Facade.RegisterProxy(new ResearchProxy());
		Facade.RegisterProxy(new PropertyProxy());
		Facade.RegisterProxy(new MarchProxy());
		Facade.RegisterProxy(new CastleFireProxy());
		Facade.RegisterProxy(new AllianceProxy());
		Facade.RegisterProxy(new AllianceHelpProxy());
		Facade.RegisterProxy(new AllianceStoreProxy());
		Facade.RegisterProxy(new AllianceTipProxy());
		Facade.RegisterProxy(new ChatProxy());
		Facade.RegisterProxy(new SceneProxy());
		Facade.RegisterProxy(new TutorialProxy());
		Facade.RegisterProxy(new WishingTreeProxy());
		Facade.RegisterProxy(new TaskProxy());
		Facade.RegisterProxy(new ToasterProxy());
		Facade.RegisterProxy(new RankProxy());
		Facade.RegisterProxy(new SocketProxy());
		Facade.RegisterProxy(new VIPProxy());
		Facade.RegisterProxy(new BlockListProxy());
		Facade.RegisterProxy(new AssetBundleProxy());
		Facade.RegisterProxy(new PaymentProxy());
		Facade.RegisterProxy(new ActivityProxy());
		Facade.RegisterProxy(new AllianceGiftProxy());
		Facade.RegisterProxy(new PushNotificationProxy());
		Facade.RegisterProxy(new MapFogProxy());
		Facade.RegisterProxy(new AccountProxy());
		Facade.RegisterProxy(new CircleMenuProxy());
		Facade.RegisterProxy(new ActivityLoginProxy());
		Facade.RegisterProxy(new GameRewardsProxy());
		Facade.RegisterProxy(new EquipProxy());
		Facade.RegisterProxy(new SevenDaysLoginProxy());
		Facade.RegisterProxy(new MapMerchantProxy());
		Facade.RegisterProxy(new BroadcastProxy());
	}
}
