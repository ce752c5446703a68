/// <summary>
/// Handles main_scene_loaded, which MainGameCommand registers. It starts the FTE, then uses Unity's
/// Invoke to schedule the follow-up setup methods by name, each 0.266 s after the one before.
/// </summary>
public class MainSceneLoadedCommand : SELSAVIO.MVC.SimpleCommand
{
	public override void Execute(SELSAVIO.MVC.INotification notification)
	{
		base.Execute(notification);
		SendNotification(new DefaultNotication("StartFTE"));
		float delay = 0f;
		float step = 0.266f;
		// delay is increased before each use, so the first call fires at 0.266 s, the second at
		// 0.532 s and the sixteenth at about 4.26 s. This spreads the setup work over time instead
		// of running it in one frame. The methods are found by string name, so renaming one breaks
		// its call without a compile error.
		MainGame.Instance.Invoke("MainSceneLoadedCommandReceiveServerBroadCast", delay += step);
		MainGame.Instance.Invoke("MainSceneLoadedCommandInitIAPForLogic", delay += step);
		MainGame.Instance.Invoke("MainSceneLoadedCommandOnIapList", delay += step);
		MainGame.Instance.Invoke("MainSceneLoadedCommandGetTipList", delay += step);
		MainGame.Instance.Invoke("MainSceneLoadedCommandInitMessageMaxId", delay += step);
		MainGame.Instance.Invoke("MainSceneLoadedCommandInitVIPConfig", delay += step);
		MainGame.Instance.Invoke("MainSceneLoadedCommandINIT_PLAYER_STATUS", delay += step);
		MainGame.Instance.Invoke("MainSceneLoadedCommandInitViewpoints", delay += step);
		MainGame.Instance.Invoke("MainSceneLoadedCommandGetLoginChestList", delay += step);
		MainGame.Instance.Invoke("MainSceneLoadedCommandNotificationsSettings", delay += step);
		MainGame.Instance.Invoke("MainSceneLoadedCommandRESOURCE_CHANGE", delay += step);
		MainGame.Instance.Invoke("MainSceneLoadedCommandOnEquipmentList", delay += step);
		MainGame.Instance.Invoke("MainSceneLoadedCommandUPDATE_CITY_DEFENSE", delay += step);
		MainGame.Instance.Invoke("MainSceneLoadedCommandBUFF_ITEM_CHANGE", delay += step);
		// This call runs on the city object rather than on MainGame, at about 3.99 s.
		MainGame.Instance.city.Invoke("DelayAddCollectResourceNotification", delay += step);
		MainGame.Instance.Invoke("MainSceneLoadedCommandGoogleSignin", delay += step);
	}
}
