/*
 * Moves from startup into the game itself. The Main scene is loaded additively and the startup
 * command mappings and StartUpProxy are removed. Then the in-game commands and the proxies the
 * game needs from here on are registered.
 */
using UnityEngine.SceneManagement;

public class MainGameCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		// Additive mode keeps the scenes that are already loaded and adds Main alongside them.
		SceneManager.LoadScene("Main", LoadSceneMode.Additive);
		RemoveInitCommand();
		RemoveInitProxy();
		AddGameCommand();
		AddGameProxy();
	}

	private void RemoveInitCommand()
	{
		// After removal, sending one of these names no longer runs the startup command that
		// handled it.
		Facade.RemoveCommand("startUpNotification");
		Facade.RemoveCommand("loadGDSNotification");
		Facade.RemoveCommand("initBuildingNotification");
		Facade.RemoveCommand("mainGameNotification");
		Facade.RemoveCommand("gdsItemNotification");
		Facade.RemoveCommand("playerItemNotification");
		Facade.RemoveCommand("initStoreNotification");
		Facade.RemoveCommand("gdsSkillNotification");
		Facade.RemoveCommand("playerSkillNotification");
		Facade.RemoveCommand("gdsResearchNotification");
		Facade.RemoveCommand("initResearchNotification");
		Facade.RemoveCommand("initHospitalNotification");
		Facade.RemoveCommand("initTaskNotification");
	}

	private void RemoveInitProxy()
	{
		Facade.RemoveProxy("StartUpProxy");
	}

	private void AddGameCommand()
	{
		Facade.RegisterCommand("main_scene_loaded", typeof(MainSceneLoadedCommand));
		Facade.RegisterCommand("cityCommand", typeof(CityCommand));
		Facade.RegisterCommand("mapCommand", typeof(MapCommand));
		// check_upgrade_command, worker_start, UpdateBuildingNotication and resource_change all
		// run CheckUpgradeCommand. Each of these events therefore re-evaluates the upgrade flags
		// and, after the FTE, the claim monitor.
		Facade.RegisterCommand("check_upgrade_command", typeof(CheckUpgradeCommand));
		Facade.RegisterCommand("worker_start", typeof(CheckUpgradeCommand));
		Facade.RegisterCommand("UpdateBuildingNotication", typeof(CheckUpgradeCommand));
		Facade.RegisterCommand("resource_change", typeof(CheckUpgradeCommand));
		Facade.RegisterCommand(PushNoticeNotication.PUSH_NOTICE, typeof(CheckPushNoticeCommand));
		Facade.RegisterCommand("restart_game", typeof(RecoveryCommand));
		Facade.RegisterCommand("reconnect_game", typeof(RecoveryCommand));
		Facade.RegisterCommand("playRewardsEffect", typeof(CollectRewardsEffectCommand));
		Facade.RegisterCommand("start_join_alliance_fte", typeof(JoinAllianceFTECommand));
	}

	private void AddGameProxy()
	{
		Facade.RegisterProxy(new PrefabManager());
		Facade.RegisterProxy(new GKFrameManager());
		Facade.RegisterProxy(new HeartBeatProxy());
		Facade.RegisterProxy(new HelperProxy());
	}
}
